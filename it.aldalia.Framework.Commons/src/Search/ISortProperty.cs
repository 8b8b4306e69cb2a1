namespace it.aldalia.Framework.Commons.Search
{
    /// <summary>
    /// Ordinamento richiesto su una proprietà
    /// </summary>
    public interface ISortProperty
    {
        string PropertyName { get; set; }
        string Alias { get; set; }
        SortDirection SortDirection { get; set; }
        bool ActiveOnStartup { get; set; }
    }
}
