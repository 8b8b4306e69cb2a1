namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model whose maximum current draw can be configured.
    /// </summary>
    public interface ISupportMaxCurrentDraw
    {
    }
}
