namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// Marks the view of the properties panel that shows the tool feature <typeparamref name="T"/>.
    /// </summary>
    public interface IDisplayConfiguration<T>
    {
    }
}
