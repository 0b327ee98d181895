using System.Collections.Generic;

namespace Pelreza.SpeedTrace.Engine
{
    /// <summary>
    /// Gives the name of the method that a metadata token stands for in a module, cut to the
    /// caller's buffer length. Each module is scanned once.
    /// </summary>
    public class TypeResolver
    {
        private readonly Dictionary<string, AssemblyTypeResolver> _modules = new Dictionary<string, AssemblyTypeResolver>();

        /// <summary>The method in trace-record form, as MemberFunctionInfo reads it back.</summary>
        public string GetFullMethodName(int token, string modulePath, int maxLength)
        {
            return Cut(Module(modulePath).GetMethodText(token), maxLength);
        }

        /// <summary>The method as it is displayed: namespace, class, name and parameters.</summary>
        public string GetFullMethodName2(int token, string modulePath, int maxLength)
        {
            return Cut(new MemberFunctionInfo(Module(modulePath).Assembly.ManifestModule.ResolveMethod(token)).AsDisplayText, maxLength);
        }

        private AssemblyTypeResolver Module(string modulePath)
        {
            AssemblyTypeResolver module;
            if (!_modules.TryGetValue(modulePath, out module))
                _modules[modulePath] = module = new AssemblyTypeResolver(modulePath, string.Empty);
            return module;
        }

        private static string Cut(string text, int maxLength)
        {
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }
    }
}
