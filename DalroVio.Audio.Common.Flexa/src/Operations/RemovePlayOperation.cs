namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> This operation removes the flexa from play, it is merely a placeholder</summary>
    public class RemovePlayOperation : BaseOperation
    {
        public RemovePlayOperation()
        {
        }

    }
}
