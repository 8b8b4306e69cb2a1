namespace DalroVio.Controls.Enums
{
    /// <summary>
    /// Look of a <see cref="Switch"/>; the template picks its parts from it.
    /// </summary>
    public enum SwitchType
    {
        Default
    }
}
