using DalroVio.Audio.Windows.RoutingLayout;

namespace DalroVio.Audio.Windows.Interfaces
{
    /// <summary>
    /// Describes something capable of loading speaker preset
    /// </summary>
    public interface ISupportSpeakerPresetLoad
    {
        /// <summary>
        /// Gets the speaker preset brand.
        /// </summary>
        /// <value>The speaker preset brand.</value>
        string SpeakerPresetBrand { get; }
        /// <summary>
        /// Gets the speaker preset family.
        /// </summary>
        /// <value>The speaker preset family.</value>
        string SpeakerPresetFamily { get; }
        /// <summary>
        /// Gets the speaker preset model.
        /// </summary>
        /// <value>The speaker preset model.</value>
        string SpeakerPresetModel { get; }
        /// <summary>
        /// Gets the speaker preset manufacturer identifier.
        /// </summary>
        /// <value>The speaker preset manufacturer identifier.</value>
        string SpeakerPresetManufacturerId { get; }
        /// <summary>
        /// Gets the speaker preset application.
        /// </summary>
        /// <value>The speaker preset application.</value>
        string SpeakerPresetApplication { get; }
        /// <summary>
        /// Gets the speaker preset ways count.
        /// </summary>
        /// <value>The speaker preset ways count.</value>
        int SpeakerPresetWaysCount { get; }
        /// <summary>
        /// Gets the speaker preset category a active curve.
        /// </summary>
        /// <value>The speaker preset category a active curve.</value>
        string SpeakerPresetCategoryAActiveCurve { get; }
        /// <summary>
        /// Gets the speaker preset category b active curve.
        /// </summary>
        /// <value>The speaker preset category b active curve.</value>
        string SpeakerPresetCategoryBActiveCurve { get; }
        /// <summary>
        /// Gets the speaker preset category c active curve.
        /// </summary>
        /// <value>The speaker preset category c active curve.</value>
        string SpeakerPresetCategoryCActiveCurve { get; }

        /// <summary>
        /// Gets the loaded category curve file.
        /// </summary>
        /// <param name="categoryIndex">Index of the category.</param>
        /// <returns></returns>
        ManufacturerEqCurveFile GetLoadedCategoryCurveFile(int categoryIndex);
        /// <summary>
        /// Gets the speaker preset.
        /// </summary>
        /// <returns>SpeakerConfiguration.</returns>
        SpeakerConfiguration GetSpeakerPreset();

        /// <summary>
        /// Loads the specified category curve file.
        /// </summary>
        /// <param name="categoryIndex">Index of the category.</param>
        /// <param name="curveFile">The curve file.</param>
        /// <returns>This method will return true if the curve file is of the specified category.</returns>
        bool LoadCategoryCurveFile(int categoryIndex, ManufacturerEqCurveFile curveFile);
        /// <summary>
        /// Loads the speaker preset. 
        /// </summary>
        /// <param name="speakerPreset">The speaker preset.</param>
        /// <param name="wayToLoad">Method will try to load speaker preset in this zero based way position.</param>
        /// <returns>This method will return true if the speacker preset is of the wayToLoad.</returns>
        bool LoadSpeakerPreset(SpeakerConfiguration speakerPreset, int wayToLoad = 0);
    }
}
