/*
 * Finds a model's default preset by searching each preset directory, in the provider's order, for
 * a subfolder named after the model that holds exactly one default.pam file. It imports the first
 * such file it finds and returns null if none is found.
 */
using Caliburn.Micro;
using DalroVio.Audio.Entities.Status;
using DalroVio.Plugins;
using System.IO;

namespace DalroVio.Audio.Models.Ipal
{
	public class PresetHelper
	{
		public static AudioSystemStatusEntity LoadDefaultPamPreset(string modelUniqueID)
		{
			IProvidePresetsDirectory provider = IoC.Get<IProvidePresetsDirectory>();
			foreach (var dir in provider.PresetsDirectories)
			{
				var modelDirectory = Path.Combine(dir, modelUniqueID);
				if (Directory.Exists(modelDirectory))
				{
					var files = Directory.GetFiles(modelDirectory, "default.pam");
					// With zero matches the loop moves on to the next directory.
					if (files.Length == 1)
					{
						AudioSystemStatusEntity preset = null;
						AudioSystemStatusEntity.Import(files[0], null, out preset);
						return preset;
					}
				}
			}
			return null;
		}
	}
}
