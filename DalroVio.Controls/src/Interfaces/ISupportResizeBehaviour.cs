namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Marks a designer item's content that the user may resize in the designer box.
    /// </summary>
    public interface ISupportResizeBehaviour
    {
    }
}
