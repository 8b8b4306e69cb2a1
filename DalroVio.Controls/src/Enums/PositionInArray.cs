namespace DalroVio.Controls.Enums
{
    /// <summary>
    /// Where an item stands within its list, as <see cref="Converters.IndexToPositionConverter"/> reports it.
    /// </summary>
    public enum PositionInArray
    {
        Single,
        First,
        Middle,
        Last
    }
}
