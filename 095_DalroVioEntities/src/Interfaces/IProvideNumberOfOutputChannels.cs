namespace DalroVio.Entities.Interfaces
{
    /// <summary>
    /// A model that tells how many output channels its entities have (035's K models, 016's
    /// QuattroCanali models, 147's M and OttoCanali models; 025's system info reads it).
    /// </summary>
    public interface IProvideNumberOfOutputChannels
    {
        int NumberOfOutputChannels { get; }
    }
}
