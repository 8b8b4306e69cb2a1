using System;
using DalroVio.Audio.Entities.Features;

namespace Armonia.Common.Features.Localization
{
    //################################################################################################
    public static class Suffixes
    {
        /// <summary>
        /// Suffixes appended to a feature's type name when building a feature key.
        /// </summary>
        public static string Name { get { return "Name"; } }
        public static string Description { get { return "Description"; } }
    }

    //################################################################################################
    public static class TextKeys
    {
        /// <summary>
        /// Fixed keys for the generic feature name and description labels, not built per feature.
        /// </summary>
        public static string Name { get { return "FEATURE_Name"; } }
        public static string Description { get { return "FEATURE_Description"; } }
    }

    //################################################################################################
    public static class Helper
    {
        /// <summary>
        /// The table name is the factory's runtime type name plus "_LocalizationTable", so renaming
        /// a factory class changes which table it reads.
        /// </summary>
        public static string ExtractTableName(this FeatureFactory factory)
        {
            return String.Concat(factory.GetType().Name, "_LocalizationTable");
        }

        /// <summary>
        /// The key is the upper-cased type name plus "_" and the suffix; a null or empty suffix
        /// stands for "Name", so a feature type Gain gives "GAIN_Name" and "GAIN_Description".
        /// </summary>
        public static string ExtractKey(this Feature feature, string suffix)
        {
            return feature.GetType().Name.ToUpper() + String.Concat("_", String.IsNullOrEmpty(suffix) ? Suffixes.Name : suffix);
        }
    }
}
