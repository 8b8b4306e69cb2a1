namespace DalroVio.ArmoniaProMan.Common.Model
{
    /// <summary>
    /// Model data of the PantherTTM amplifiers; the sources give it no members beyond ModelData.
    /// </summary>
    public class TTMModelData : ModelData
    {
    }
}
