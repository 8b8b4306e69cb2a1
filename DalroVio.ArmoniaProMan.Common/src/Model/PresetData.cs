namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// An entry of the vendor's speaker preset library (the settings manager's Presets). The sources name
    /// none of its fields, so the library file keeps its entries only as entries.
    /// </summary>
    public class PresetData
    {
    }
}
