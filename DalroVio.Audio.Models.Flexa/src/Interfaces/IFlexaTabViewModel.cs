namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface IFlexaTabViewModel
    {
        string Description { get; }
    }
}
