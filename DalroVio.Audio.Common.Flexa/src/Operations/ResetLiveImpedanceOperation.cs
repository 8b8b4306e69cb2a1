namespace DalroVio.Audio.Common.Flexa.Operations
{
    /// <summary> This operation resets the flexa Live impedance measurement, it is merely a placeholder</summary>
    public class ResetLiveImpedanceOperation : BaseOperation
    {


        /// <summary>
        /// Starts false; set to true only by whoever completes the operation.
        /// </summary>
        public bool IsOk { get; set; }

        public ResetLiveImpedanceOperation()
        {
            IsOk = false;
        }
    }
}
