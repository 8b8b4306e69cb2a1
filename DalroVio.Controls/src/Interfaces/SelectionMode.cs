namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Whether a selectable control (a <see cref="MultiSelectableBorder"/>, the workspace designer) takes part in the
    /// selection: <see cref="None"/> keeps it out of clicks, rubber-band and select-all.
    /// </summary>
    public enum SelectionMode
    {
        None,
        Multiple
    }
}
