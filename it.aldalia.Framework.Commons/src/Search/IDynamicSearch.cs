/*
 * Declares an empty interface; implementing it adds no members.
 */
namespace it.aldalia.Framework.Commons.Search
{
    public interface IDynamicSearch
    {
    }
}
