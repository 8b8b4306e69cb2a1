/*
 * Supplies a read-only preset folder string that overrides the default one.
 */
namespace DalroVio.Entities
{
    public interface IOverrideDefaultPresetFolder
    {
        string OverridePresetFolder { get; }
    }
}
