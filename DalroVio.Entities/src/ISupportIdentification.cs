namespace DalroVio.Entities
{
    /// <summary>
    /// Device that can be identified (made to blink) on request.
    /// </summary>
    public interface ISupportIdentification
    {
        bool IdentificationRunning { get; }
    }
}
