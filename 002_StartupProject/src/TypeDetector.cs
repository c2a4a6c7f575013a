/*
 * Finds concrete types assignable to a given type. It searches the assemblies already loaded in
 * the current AppDomain plus any .NET DLL in the base directory not yet loaded. GetAssemblies
 * gathers and loads the assemblies, and DetectClassesOfType skips the excluded names and collects
 * the matching types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace StartupProject
{
    public class TypeDetector
    {
        /// <summary>
        /// Matched exactly and case-sensitively against the simple name, the text before the first
        /// comma of FullName, so "System.Core, Version=..." matches "System.Core".
        /// </summary>
        private readonly string[] _excludedAssemblies = new[]
        {
            "Microsoft.CSharp",
            "Microsoft.VisualStudio.Debugger.Runtime",
            "Microsoft.VisualStudio.HostingProcess.Utilities",
            "Microsoft.VisualStudio.HostingProcess.Utilities.Sync",
            "mscorlib",
            "System",
            "System.Core",
            "System.Data",
            "System.Data.DataSetExtensions",
            "System.Drawing",
            "System.Windows.Forms",
            "System.Xml",
            "System.Xml.Linq",
            "vshost32"
        };

        /// <summary>
        /// Returns a possibly empty list. A concrete type passed in is itself included, since
        /// IsAssignableFrom is true for the same type.
        /// </summary>
        public IEnumerable<Type> DetectClassesOfType(Type type)
        {
            List<Type> types = new List<Type>();
            IEnumerable<Assembly> assemblies = GetAssemblies();

            foreach (Assembly assembly in assemblies)
            {
                // This is to deal with "Could not load file or assembly" errors.
                try
                {
                    if (!_excludedAssemblies.Contains(assembly.FullName.Split(',')[0]))
                    {
                        // If GetTypes throws, none of this assembly's types are added and the loop
                        // moves on to the next assembly.
                        foreach (Type theType in assembly.GetTypes())
                        {
                            // Abstract types (interfaces too) and open generic types are skipped:
                            // Activator.CreateInstance cannot create them.
                            if (!theType.IsAbstract && !theType.IsGenericTypeDefinition &&
                                type.IsAssignableFrom(theType))
                            {
                                types.Add(theType);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            return types;
        }

        private IEnumerable<Assembly> GetAssemblies()
        {
            // ToList gives a mutable list so that newly loaded DLLs can be appended to it.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().ToList();

            var loadedAssemblies = new List<string>();

            foreach (var assembly in assemblies)
            {
                // Full names include version, culture and public key token, so a file is skipped
                // only on an exact identity match.
                loadedAssemblies.Add(assembly.FullName);
            }

            var currentPath = AppDomain.CurrentDomain.BaseDirectory;

            foreach (var file in Directory.GetFiles(currentPath, "*.dll"))
            {
                // A DLL that is not a .NET assembly, such as a native library, is skipped.
                try
                {
                    // Reads the manifest without loading the assembly. Exceptions other than
                    // BadImageFormatException propagate out of DetectClassesOfType.
                    var name = AssemblyName.GetAssemblyName(file).FullName;

                    if (!loadedAssemblies.Contains(name)) assemblies.Add(Assembly.LoadFile(file));
                }
                catch (BadImageFormatException)
                {
                }
            }

            return assemblies;
        }
    }
}
