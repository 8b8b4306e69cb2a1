using System.Globalization;
using System.Reflection;

namespace DalroVio.Extensions;

public static class AssemblyExtensions
{
	/// <summary>
	/// The cultures the assembly has satellite assemblies for: the culture folders (e.g. "it",
	/// "de-DE") holding "&lt;assembly name&gt;.resources.dll", searched below the assembly's folder.
	/// </summary>
	public static IEnumerable<CultureInfo> GetAvailableLocalizationCultures(this Assembly assembly, SearchOption searchOption) {
		var directory = Path.GetDirectoryName(assembly.Location);
		if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory)) {
			return Enumerable.Empty<CultureInfo>();
		}

		var satelliteName = assembly.GetName().Name + ".resources.dll";
		var cultures = new List<CultureInfo>();

		foreach (var file in Directory.EnumerateFiles(directory, satelliteName, searchOption)) {
			var cultureName = Path.GetFileName(Path.GetDirectoryName(file));
			try {
				var culture = CultureInfo.GetCultureInfo(cultureName);
				if (!cultures.Contains(culture)) {
					cultures.Add(culture);
				}
			}
			catch (CultureNotFoundException) {
				// A folder that is not named after a culture holds no satellite assembly.
			}
		}

		return cultures;
	}

	/// <summary>
	/// The assemblies referenced by this one, directly or through other references, each once.
	/// With <paramref name="loadAssemblies" /> the references are loaded to follow them further;
	/// without it only already loaded assemblies are followed. References the filter rejects are
	/// neither returned nor followed; references that cannot be loaded are skipped.
	/// </summary>
	public static IEnumerable<Assembly> GetReferencedAssembliesRecursive(this Assembly assembly, bool loadAssemblies, Func<Assembly, bool> filter = null) {
		var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { assembly.FullName };
		var pending = new Queue<Assembly>();
		pending.Enqueue(assembly);

		while (pending.Count > 0) {
			foreach (var reference in pending.Dequeue().GetReferencedAssemblies()) {
				if (!visited.Add(reference.FullName)) {
					continue;
				}

				var referenced = findAssembly(reference, loadAssemblies);
				if (referenced == null || (filter != null && !filter(referenced))) {
					continue;
				}

				pending.Enqueue(referenced);
				yield return referenced;
			}
		}
	}

	private static Assembly findAssembly(AssemblyName name, bool load) {
		var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => AssemblyName.ReferenceMatchesDefinition(name, a.GetName()));
		if (loaded != null || !load) {
			return loaded;
		}

		try {
			return Assembly.Load(name);
		}
		catch (Exception ex) when (ex is IOException || ex is BadImageFormatException) {
			return null;
		}
	}

	/// <summary>
	/// True when the assembly carries an attribute of type T (or derived from it).
	/// </summary>
	public static bool HasCustomAttribute<T>(this Assembly assembly) where T : Attribute {
		return assembly.IsDefined(typeof(T), false);
	}

	/// <summary>
	/// Copies the embedded resource to a new file of the application's temporary folder with the
	/// given extension; false (and a null path) when the assembly holds no such resource.
	/// </summary>
	public static bool ExtractEmbeddedResource(this Assembly assembly, string resourceName, out string tempFilePath, string fileExtension) {
		tempFilePath = null;
		using (var resource = assembly.GetManifestResourceStream(resourceName)) {
			if (resource == null) {
				return false;
			}

			var path = DalroVio.IO.TempManager.GetUniqueTempFileName(fileExtension);
			using (var file = File.Create(path)) {
				resource.CopyTo(file);
			}

			tempFilePath = path;
			return true;
		}
	}
}
