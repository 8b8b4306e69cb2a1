using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CSharp;

namespace DalroVio.Events.Declarations
{
    /// <summary>
    /// The C# code provider the declarations build their helper classes with. .NET's CodeDom
    /// cannot compile (CompileAssemblyFromSource throws PlatformNotSupportedException), so the
    /// sources are compiled in memory with Roslyn against the parameters' referenced assemblies,
    /// and the results are reported the CodeDom way.
    /// </summary>
    public class RoslynCSharpCodeProvider : CSharpCodeProvider
    {
        // Facades the loaded assemblies are compiled against, which the process may not have loaded.
        private static readonly string[] RuntimeFacades = { "System.Runtime.dll", "netstandard.dll", "System.Collections.dll", "System.Linq.dll", "System.Linq.Expressions.dll", "System.ComponentModel.Primitives.dll", "System.ObjectModel.dll" };

        public RoslynCSharpCodeProvider(IDictionary<string, string> providerOptions) : base(providerOptions)
        {
        }

        public override CompilerResults CompileAssemblyFromSource(CompilerParameters options, params string[] sources)
        {
            var results = new CompilerResults(options.TempFiles);
            string runtimeFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);
            IEnumerable<string> locations = options.ReferencedAssemblies.Cast<string>()
                .Concat(RuntimeFacades.Select(f => Path.Combine(runtimeFolder, f)).Where(File.Exists))
                .Distinct(StringComparer.OrdinalIgnoreCase);

            var compilationOptions = new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary,
                optimizationLevel: options.CompilerOptions?.Contains("/optimize") == true ? OptimizationLevel.Release : OptimizationLevel.Debug,
                generalDiagnosticOption: options.TreatWarningsAsErrors ? ReportDiagnostic.Error : ReportDiagnostic.Default,
                specificDiagnosticOptions: new Dictionary<string, ReportDiagnostic> { { "CS1701", ReportDiagnostic.Suppress }, { "CS1702", ReportDiagnostic.Suppress } });

            CSharpCompilation compilation = CSharpCompilation.Create("Declarations_" + Guid.NewGuid().ToString("N"),
                sources.Select(s => CSharpSyntaxTree.ParseText(s)),
                locations.Select(l => MetadataReference.CreateFromFile(l)),
                compilationOptions);

            using var image = new MemoryStream();
            var emitted = compilation.Emit(image);

            foreach (Diagnostic diagnostic in emitted.Diagnostics.Where(d => d.Severity >= DiagnosticSeverity.Warning))
            {
                var position = diagnostic.Location.GetLineSpan().StartLinePosition;
                results.Errors.Add(new CompilerError(string.Empty, position.Line + 1, position.Character + 1, diagnostic.Id, diagnostic.GetMessage())
                {
                    IsWarning = diagnostic.Severity == DiagnosticSeverity.Warning
                });
            }

            if (emitted.Success)
            {
                results.CompiledAssembly = Assembly.Load(image.ToArray());
            }

            return results;
        }
    }
}
