using System;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;

namespace DalroVio.Graphics
{
	/// <summary>
	/// Markup extension that gives a string of an assembly's embedded resources. DalroVio.Audio.Models.Adau.UI's views write it in two
	/// forms: <c>{ResourceString Assembly, Resources:Key}</c> and <c>{ResourceString Key, Assembly, Resources}</c>;
	/// the resource set read is "Assembly.Resources". Where the assembly holds no such resource set, or the set
	/// no such key, the key itself is shown.
	/// </summary>
	[MarkupExtensionReturnType(typeof(string))]
	public class ResourceString : MarkupExtension
	{
		public ResourceString()
		{
		}

		/// <summary>
		/// The second argument is "Resources:Key".
		/// </summary>
		public ResourceString(string assembly, string resourceKey)
		{
			Assembly = assembly;
			int separator = resourceKey.IndexOf(':');
			if (separator < 0)
			{
				Key = resourceKey;
			}
			else
			{
				Resources = resourceKey.Substring(0, separator);
				Key = resourceKey.Substring(separator + 1);
			}
		}

		public ResourceString(string key, string assembly, string resources)
		{
			Key = key;
			Assembly = assembly;
			Resources = resources;
		}

		public string Key { get; set; }

		public string Assembly { get; set; }

		public string Resources { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return GetString(Assembly, Resources, Key);
		}

		public static string GetString(string assemblyName, string resources, string key)
		{
			if (string.IsNullOrEmpty(key))
				return string.Empty;

			if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(resources))
			{
				try
				{
					var assembly = System.Reflection.Assembly.Load(new AssemblyName(assemblyName.Trim()));
					var manager = new ResourceManager(assemblyName.Trim() + "." + resources.Trim(), assembly);
					var text = manager.GetString(key.Trim());
					if (text != null)
						return text;
				}
				catch (MissingManifestResourceException)
				{
				}
				catch (System.IO.IOException)
				{
				}
			}
			return key.Trim();
		}
	}
}
