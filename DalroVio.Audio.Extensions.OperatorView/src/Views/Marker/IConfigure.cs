namespace DalroVio.Audio.Extensions.OperatorView.Views.Marker
{
    /// <summary>
    /// Marks the view model of the properties panel that edits the tool feature <typeparamref name="T"/>.
    /// </summary>
    public interface IConfigure<T>
    {
    }
}
