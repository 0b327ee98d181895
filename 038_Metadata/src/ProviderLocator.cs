/*
 * Finds and creates two plug-in types, a Provider and an ISourceLoader, by reflection, and keeps
 * each in a static field. Type names are built from message strings plus a suffix chosen once,
 * based on whether a probe type resolves. The lookup tries the name as given, then the name
 * qualified with a companion assembly that has this assembly's version and public key token, then
 * an explicit load of that assembly.
 */
using System;
using System.IO;
using System.Reflection;

namespace Metadata
{
    internal static class ProviderLocator
    {
        private static Provider s_provider;
        private static ISourceLoader s_handler;
        /// <summary>
        /// Evaluated once when the type initialises; the same suffix appears in the companion
        /// assembly name and twice in each qualified type name.
        /// </summary>
        private static readonly string s_assemblySuffix = Type.GetType(Messages.GetCode(204381)) != null ? Messages.GetCode(204413) : Messages.GetCode(204406);

        private static AssemblyName GetCompanionAssemblyName()
        {
            AssemblyName ownName = typeof(ProviderLocator).Assembly.GetName();
            AssemblyName companionName = new AssemblyName();
            companionName.Name = Messages.GetCode(204300) + s_assemblySuffix;
            companionName.Version = ownName.Version;
            companionName.SetPublicKeyToken(ownName.GetPublicKeyToken());
            return companionName;
        }

        private static Type FindType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }

            AssemblyName assemblyName = GetCompanionAssemblyName();
            type = Type.GetType(typeName + Messages.GetCode(9098) + assemblyName.FullName);
            if (type != null)
            {
                return type;
            }

            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                if (assembly != null)
                {
                    // A missing or unloadable companion assembly is absorbed and ends in null;
                    // other load exceptions propagate.
                    return assembly.GetType(typeName);
                }
            }
            catch (FileNotFoundException)
            {
            }
            catch (FileLoadException)
            {
            }
            return null;
        }

        public static Provider GetProvider()
        {
            if (s_provider != null)
            {
                return s_provider;
            }

            Type type = FindType(QualifyTypeName(Messages.GetCode(204323)));
            // A null result is not cached, so later calls repeat the full lookup.
            if (type == null)
            {
                return null;
            }
            // Needs a public parameterless constructor; the instance is reused by every later
            // call.
            s_provider = (Provider)Activator.CreateInstance(type);
            return s_provider;
        }

        private static string QualifyTypeName(string name)
        {
            return string.Concat(new string[]
            {
                Messages.GetCode(204300),
                s_assemblySuffix,
                Messages.GetCode(270),
                s_assemblySuffix,
                name
            });
        }

        public static ISourceLoader GetHandler()
        {
            if (s_handler != null)
            {
                return s_handler;
            }

            Type type = FindType(QualifyTypeName(Messages.GetCode(204352)));
            if (type == null)
            {
                return null;
            }
            s_handler = (ISourceLoader)Activator.CreateInstance(type);
            return s_handler;
        }
    }
}
