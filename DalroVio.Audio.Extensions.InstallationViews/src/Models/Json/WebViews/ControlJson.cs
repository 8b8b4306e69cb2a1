namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.WebViews
{
    /// <summary>
    /// Saved form shared by pages and widgets: id, name and the view-model type name the
    /// control was saved from.
    /// </summary>
    public class ControlJson
    {
        public uint Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
