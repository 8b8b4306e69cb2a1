/*
 * Describes a speaker preset by brand, family, model, manufacturer id, application, way count and
 * the active curve names for categories A to C, and loads presets and per-category curve files.
 */
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface ISupportSpeakerPresetLoad
  {
    string SpeakerPresetBrand { get; }
    string SpeakerPresetFamily { get; }
    string SpeakerPresetModel { get; }
    string SpeakerPresetManufacturerId { get; }
    string SpeakerPresetApplication { get; }
    int SpeakerPresetWaysCount { get; }
    string SpeakerPresetCategoryAActiveCurve { get; }
    string SpeakerPresetCategoryBActiveCurve { get; }
    string SpeakerPresetCategoryCActiveCurve { get; }
    
    ManufacturerEqCurveFile GetLoadedCategoryCurveFile(int categoryIndex);
    SpeakerConfiguration GetSpeakerPreset();
    bool LoadCategoryCurveFile(int categoryIndex, ManufacturerEqCurveFile curveFile);
    /// <summary>
    /// Both load methods return a bool; when wayToLoad is omitted, calls made through this
    /// interface pass 0.
    /// </summary>
    bool LoadSpeakerPreset(SpeakerConfiguration speakerPreset, int wayToLoad = 0);
  }
}
