namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// How a selected item is being assigned in the designer: not at all, by hand, or not allowed.
    /// </summary>
    public enum AssignMode
    {
        None,
        Manual,
        Disabled
    }
}
