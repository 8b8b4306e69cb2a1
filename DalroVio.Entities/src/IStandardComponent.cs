/*
 * Combines localized text and a global index with a name, an enabled flag, a control text and the
 * settable name of its default property.
 */
namespace DalroVio.Entities
{
    public interface IStandardComponent : ILocalizedObject, ISupportGlobalIndex
    {
        string DefaultControlTextPropertyName { get; set; }

        string ControlText { get; }

        bool IsEnabled { get; set; }

        string Name { get; set; }
    }
}
