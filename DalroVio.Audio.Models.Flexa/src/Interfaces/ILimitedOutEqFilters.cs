namespace DalroVio.Audio.Models.Flexa.Interfaces
{
    public interface ILimitedOutEqFilters
    {
        int OutputEqParametricFiltersCount { get; }

        bool OutputEqSupportsCustomFir { get; }

        bool OutputEqSupportsHPF { get; }

        bool OutputEqSupportsLPF { get; }
    }
}
