namespace Armonia.UI
{
    /// <summary>
    /// The project's properties (settings) object, created through CreateProjectProperties.
    /// </summary>
    public interface IProjectProperties
    {
    }
}
