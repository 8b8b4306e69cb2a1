/*
 * Declares a single settable boolean named LimitDspLoad.
 */
namespace DalroVio.Entities
{
    public interface IHaveDspLoadLimitations
    {
        bool LimitDspLoad { get; set; }
    }
}
