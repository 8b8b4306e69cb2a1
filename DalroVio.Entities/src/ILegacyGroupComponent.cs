/*
 * Tests an old group name against the implementer and returns whether it matched.
 */
namespace DalroVio.Entities
{
    public interface ILegacyGroupComponent
    {
        bool TryMatchOldGroupName( string oldGroupName );
    }
}
