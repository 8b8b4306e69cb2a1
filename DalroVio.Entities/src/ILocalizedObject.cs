/*
 * Returns localized text for a property given by its name.
 */
namespace DalroVio.Entities
{
    public interface ILocalizedObject
    {
        string GetLocalizedText( string property );
    }
}
