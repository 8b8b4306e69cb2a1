/*
 * Builds ImportedCurvesFeature objects through a single shared factory, but only for items whose
 * runtime type is named KDSPOutputEqualizer. That one instance passes a fixed Guid to the base and
 * reads its plugin Guid, name and description from ImportedCurvesPlugin's attribute.
 */
using System;
using DalroVio.Audio.Entities.Features;
using DalroVio.Extensions;
using DalroVio.Plugins;

namespace DalroVio.Audio.Features.ImportedCurves
{
    public sealed class ImportedCurvesFeatureFactory : FeatureFactory
    {


        #region Singleton
        public static ImportedCurvesFeatureFactory Instance
        {
            get
            {
                return Instancer._Instance;
            }
        }

        private ImportedCurvesFeatureFactory()
            : base(new System.Guid("4C373B15-724E-474a-A1BC-06C53B6109B6"))
        {

        }

        /// <summary>
        /// The nested class's static readonly field holds the only instance, created once during
        /// type initialization, and the private constructor stops other code from making more.
        /// </summary>
        private static class Instancer
        {
            internal static readonly ImportedCurvesFeatureFactory _Instance = new ImportedCurvesFeatureFactory();
        }

        #endregion


        #region Properties
        // The plugin's information attribute supplies the ids and texts the feature shows.
        public override Guid PluginGuid
        {
            get { return typeof(ImportedCurvesPlugin).GetAttributeValue<PluginInformationAttribute, Guid>(attribute => attribute.Guid); }
        }

        public override string Name
        {
            get { return typeof(ImportedCurvesPlugin).GetAttributeValue<PluginInformationAttribute, string>(attribute => attribute.Name); }
        }

        public override string Description
        {
            get { return typeof(ImportedCurvesPlugin).GetAttributeValue<PluginInformationAttribute, string>(attribute => attribute.Description); }
        }
        #endregion


        #region Methods
        public override bool CanExtend(IFeatureable item)
        {
            // Matches the simple type name ordinally, so namespace is ignored but case counts, and
            // a subclass with another name is rejected.
            if (item.GetType().Name.Equals("KDSPOutputEqualizer"))
                return true;
            return false;
        }

        protected override Feature GenerateFeature(IFeatureable item)
        {
            // The item is unused, and every call returns a fresh feature whose curve list starts
            // empty.
            return new ImportedCurvesFeature(this);
        }
        #endregion
    }
}
