namespace DalroVio.Entities
{
    /// <summary>
    /// Marks a model object for which the view-model layer builds a view model.
    /// </summary>
    public interface IViewModelable
    {
    }
}
