namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// A model that tells how many output channels its entities have (DalroVio.Audio.Models's K models, DalroVio.Audio.Models.QuattroCanaliNonDSP's
    /// QuattroCanali models, DalroVio.Audio.Models.Adau's M and OttoCanali models; DalroVio.Audio.Models.Flexa's system info reads it).
    /// </summary>
    public interface IProvideNumberOfOutputChannels
    {
        int NumberOfOutputChannels { get; }
    }
}
