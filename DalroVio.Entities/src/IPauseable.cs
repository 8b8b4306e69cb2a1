/*
 * Declares a single settable boolean, IsPaused.
 */
namespace DalroVio.Entities
{
    public interface IPauseable
    {
        bool IsPaused { get; set; }
    }
}
