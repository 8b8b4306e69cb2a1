namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ISupportInternalSignalGenerator
    {
        int InternalGeneratorProcessingLineId { get; }
    }
}
