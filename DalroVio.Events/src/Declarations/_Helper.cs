/*
 * Sets up in-memory C# compilation whose references are the assemblies currently loaded, so
 * generated code can use the running program's types.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CSharp;

namespace DalroVio.Events.Declarations
{
    public static class _Helper
    {
        #region Methods

        public static CSharpCodeProvider CreateCodeProvider()
        {
            // Asks the provider for the v4.0 compiler version.
            Dictionary<String, String> oArgs = new Dictionary<String, String>
            {
                { "CompilerVersion", "v4.0" }
            };

            return new RoslynCSharpCodeProvider(oArgs);
        }

        public static CompilerParameters CreateCodeProviderParameters()
        {
            // Builds a class library in memory; any warning fails compilation.
            return new CompilerParameters(
                GetRequiredAssemblyLocations().ToArray())
            {
                CompilerOptions = "/optimize",
                GenerateInMemory = true,
                GenerateExecutable = false,
                TreatWarningsAsErrors = true,
            };
        }

        private static IEnumerable<String> GetRequiredAssemblyLocations()
        {
            // IsDynamic is checked first because reading Location on a dynamic assembly throws.
            // Assemblies with an empty Location have no file to reference, so they are skipped.
            return
                from assembly in
                    AppDomain.CurrentDomain.GetAssemblies()
                where !assembly.IsDynamic &&
                    !String.IsNullOrEmpty(assembly.Location)
                select assembly.Location;
        }

        #endregion
    }
}
