namespace DalroVio.Wrapper.Audinate.Enums 
{
    /// <summary>
    /// Ok=0, Warning=1, Error=2; numeric order follows severity.
    /// </summary>
    public enum StatusSeverity
    {
        Ok,
        Warning,
        Error
    }
}
