namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> This operation resets the flexa Live state, it is merely a placeholder</summary>
    public class ResetLiveOperation : BaseOperation
    {
        public ResetLiveOperation()
        {
        }
    }
}
