namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// Marks a tool feature that has its own panel in the properties window. Every interface deriving from it
    /// carries a <see cref="Services.PriorityAttribute"/> giving the panel order.
    /// </summary>
    public interface IAmToolProperty
    {
    }
}
