using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace DalroVio.Globalization
{
	/// <summary>
	/// Finds the translation tables: a table is the embedded resource "&lt;namespace&gt;.&lt;table&gt;" of the
	/// named assembly, whatever namespace it was generated in. One <see cref="ResourceManager" /> is
	/// kept per assembly and table.
	/// </summary>
	public static class LocalizedResourceManager
	{
		private const string RESOURCES_EXTENSION = ".resources";

		private static readonly ConcurrentDictionary<(string Assembly, string Table), ResourceManager> m_managers = new();

		/// <summary>
		/// Returns the namespace the table was generated in, or null when the assembly or the table
		/// cannot be found.
		/// </summary>
		public static string GetLocalizationTableNamespace(string assemblyName, string tableName)
		{
			var baseName = findBaseName(findAssembly(assemblyName), tableName);

			return baseName == null ? null : baseName.Substring(0, Math.Max(0, baseName.Length - tableName.Length - 1));
		}

		/// <summary>
		/// Looks the key up in the current UI culture.
		/// </summary>
		public static bool TryGetResource<T>(string assemblyName, string tableName, string key, [MaybeNullWhen(false)] out T resource)
		{
			return TryGetResource(assemblyName, tableName, key, CultureInfo.CurrentUICulture, out resource);
		}

		/// <summary>
		/// Looks the key up in <paramref name="culture" /> (with the resource fallback to its parents
		/// and the neutral table) and turns the value into <typeparamref name="T" />; false when the
		/// table, the key or a conversion is missing.
		/// </summary>
		public static bool TryGetResource<T>(string assemblyName, string tableName, string key, CultureInfo culture, [MaybeNullWhen(false)] out T resource)
		{
			resource = default;

			if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(key))
			{
				return false;
			}

			var manager = getManager(assemblyName, tableName);

			if (manager == null)
			{
				return false;
			}

			object value;

			try
			{
				value = manager.GetObject(key, culture ?? CultureInfo.CurrentUICulture);
			}
			catch (MissingManifestResourceException)
			{
				return false;
			}

			switch (value)
			{
				case null:
					return false;
				case T typed:
					resource = typed;
					return true;
				case string text:
					var converter = TypeDescriptor.GetConverter(typeof(T));

					if (converter.CanConvertFrom(typeof(string)))
					{
						try
						{
							resource = (T)converter.ConvertFrom(null, culture ?? CultureInfo.CurrentUICulture, text);
							return true;
						}
						catch (Exception ex) when (ex is FormatException || ex is NotSupportedException || ex.InnerException is FormatException)
						{
							return false;
						}
					}

					return false;
				default:
					return false;
			}
		}

		private static ResourceManager getManager(string assemblyName, string tableName)
		{
			if (m_managers.TryGetValue((assemblyName, tableName), out var cached))
			{
				return cached;
			}

			var assembly = findAssembly(assemblyName);
			var baseName = findBaseName(assembly, tableName);

			if (baseName == null)
			{
				// Not cached: the assembly may be loaded later (plugins).
				return null;
			}

			return m_managers.GetOrAdd((assemblyName, tableName), _ => new ResourceManager(baseName, assembly));
		}

		private static Assembly findAssembly(string assemblyName)
		{
			var assembly = AppDomain.CurrentDomain.GetAssemblies()
				.FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase));

			if (assembly != null)
			{
				return assembly;
			}

			try
			{
				return Assembly.Load(new AssemblyName(assemblyName));
			}
			catch (Exception ex) when (ex is System.IO.IOException || ex is BadImageFormatException || ex is ArgumentException)
			{
				return null;
			}
		}

		private static string findBaseName(Assembly assembly, string tableName)
		{
			if (assembly == null || string.IsNullOrEmpty(tableName))
			{
				return null;
			}

			var suffix = "." + tableName + RESOURCES_EXTENSION;

			var resourceName = assembly.GetManifestResourceNames()
				.FirstOrDefault(n => n.EndsWith(suffix, StringComparison.Ordinal) || n == tableName + RESOURCES_EXTENSION);

			return resourceName?.Substring(0, resourceName.Length - RESOURCES_EXTENSION.Length);
		}
	}
}
