namespace it.aldalia.Framework.Commons.Search
{
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
