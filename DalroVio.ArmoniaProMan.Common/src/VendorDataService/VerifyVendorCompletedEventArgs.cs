namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// Outcome of VerifyVendorAsync: the response, or the error that ended the call.
    /// </summary>
    public class VerifyVendorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        public VerifyVendorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public VerifyVendorResponse Result
        {
            get
            {
                // Rethrows the call's error, or reports a cancelled call, before any result is read.
                base.RaiseExceptionIfNecessary();
                return ((VerifyVendorResponse)(this.results[0]));
            }
        }
    }
}
