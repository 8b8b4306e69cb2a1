namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// Outcome of IsLicenceValidAsync: the response, or the error that ended the call.
    /// </summary>
    public class IsLicenceValidCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        public IsLicenceValidCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public IsLicenceValidResponse Result
        {
            get
            {
                // Rethrows the call's error, or reports a cancelled call, before any result is read.
                base.RaiseExceptionIfNecessary();
                return ((IsLicenceValidResponse)(this.results[0]));
            }
        }
    }
}
