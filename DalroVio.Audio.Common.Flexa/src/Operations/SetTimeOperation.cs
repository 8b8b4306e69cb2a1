namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> This operation sets the time on the device, is is merely a placeholder</summary>
    public class SetTimeOperation : BaseOperation
    {
        /// <summary>
        /// Starts false until the operation is marked as done.
        /// </summary>
        public bool IsOk { get; set; }

        public SetTimeOperation()
        {
            IsOk = false;
        }
    }
}
