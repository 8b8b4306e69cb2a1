namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ILimitMaxZones
    {
        int MaxZones { get; }
    }
}
