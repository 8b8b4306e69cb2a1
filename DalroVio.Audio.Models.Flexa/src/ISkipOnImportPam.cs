namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Marker on the zone, sub-zone and group detail blocks: an import of saved project settings ("Pam") passes over the blocks that carry it.
    /// </summary>
    public interface ISkipOnImportPam
    {
    }
}
