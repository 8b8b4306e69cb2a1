/*
 * Lists the comparisons a filter can apply between a property and its value.
 */
namespace it.aldalia.Framework.Commons.Search
{
    public enum FilterOperator
    {
        Equal,
        Greater,
        Less,
        GreaterOrEqual,
        LessOrEqual,
        NotEqual,
        NotGreater,
        NotLess
    }
}
