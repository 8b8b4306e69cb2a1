namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// A row of a selection matrix: its label and the item chosen on it
    /// </summary>
    public interface IAmMatrixComponentRow
    {
        string Label { get; }

        object SelectedItem { get; set; }
    }
}
