using System;
using Pelreza.Shared.Deobfuscation;
using Pelreza.SpeedTrace.Engine;

namespace Pelreza.RuntimeAnalyzer
{
    /// <summary>
    /// A profiled function as the Runtime Analyzer shows it: wraps the engine's MemberFunctionInfo, or reads the
    /// collector's text form "Namespace.Class.Method/ReturnType/Module/ModulePath/flags".
    /// </summary>
    public class FunctionInfo
    {
        /// <summary>Set when the analyzer profiles itself ("self" on the command line): its own frames are then shown.</summary>
        public static bool IsSelfMode { get; set; }

        private readonly MemberFunctionInfo info;

        public FunctionInfo(MemberFunctionInfo info)
        {
            this.info = info ?? new MemberFunctionInfo();
        }

        public FunctionInfo(string text)
        {
            info = new MemberFunctionInfo();
            var parts = (text ?? string.Empty).Split('/');
            var name = parts[0];
            int dot = name.LastIndexOf('.');
            if (dot >= 0)
            {
                int classDot = name.LastIndexOf('.', Math.Max(dot - 1, 0));
                info.Namespace = classDot > 0 ? name.Substring(0, classDot) : string.Empty;
                info.ClassName = name.Substring(classDot + 1, dot - classDot - 1);
                info.FunctionName = name.Substring(dot + 1);
            }
            else
            {
                info.FunctionName = name;
            }
            info.ReturnValueType = parts.Length > 1 ? parts[1] : string.Empty;
            info.ModulePath = parts.Length > 3 && parts[3].Length > 0 ? parts[3] : parts.Length > 2 ? parts[2] : string.Empty;
        }

        public MemberFunctionInfo MemberFunctionInfo => info;

        /// <summary>Name map of an obfuscated program; null shows the names as recorded.</summary>
        public IDeobfuscation ObfuscatorTool { get; set; }

        public long FunctionId { get; set; }
        public bool IsPseudo { get; set; }
        public bool DidMatch { get; set; }
        public bool IsMatchingFilter { get; set; }
        public bool IsMatchingFocusFilter { get; set; }
        public string SourceFileName { get; set; }

        public string Namespace => info.Namespace ?? string.Empty;
        public string[] NamespaceParts => info.NamespaceParts;
        public string ClassName => info.ClassName ?? string.Empty;
        public string FunctionName => info.FunctionName ?? string.Empty;
        public int MetaDataToken => info.MetadataToken;

        public string FullModulePath
        {
            get => info.ModulePath;
            set => info.ModulePath = value ?? string.Empty;
        }

        public string MethodNameWithoutArgs
        {
            get
            {
                var name = string.Join(".", new[] { Namespace, ClassName, FunctionName }).Trim('.');
                return ObfuscatorTool?.Deobfuscate(name) ?? name;
            }
        }

        public string MethodNameWithArgs => MethodNameWithoutArgs + "(" + (info.Parameter ?? string.Empty) + ")";

        public string FullQualifiedMethodName => MethodNameWithArgs;

        /// <summary>No module known for the frame (a bare id, native code).</summary>
        public bool IsUnknownModule => string.IsNullOrEmpty(FullModulePath) || FullModulePath == "0";

        /// <summary>A frame of the analyzer's own code, left out of stacks unless it profiles itself.</summary>
        public bool IsPelreza => !IsSelfMode && (Namespace == "Pelreza" || Namespace.StartsWith("Pelreza.", StringComparison.Ordinal));

        /// <summary>A frame with nothing resolved (no class, no method), never shown.</summary>
        public bool MustHide => ClassName.Length == 0 && FunctionName.Length == 0;

        /// <summary>The analyzer's own frames are not offered in the stack viewer.</summary>
        public bool HideInStackViewer => IsPelreza;

        public bool EqualsTo(FunctionInfo other)
        {
            return other != null && (ReferenceEquals(this, other) || FullQualifiedMethodName == other.FullQualifiedMethodName && FullModulePath == other.FullModulePath);
        }

        public override string ToString() => FullQualifiedMethodName;
    }
}
