namespace DalroVio.ArmoniaProMan.Common.VendorDataService
{
    /// <summary>
    /// Outcome of IsUserAuthorizedToManageThisCustomDeviceAsync: the response, or the error that ended the call.
    /// </summary>
    public class IsUserAuthorizedToManageThisCustomDeviceCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        public IsUserAuthorizedToManageThisCustomDeviceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public IsUserAuthorizedToManageThisCustomDeviceResponse Result
        {
            get
            {
                // Rethrows the call's error, or reports a cancelled call, before any result is read.
                base.RaiseExceptionIfNecessary();
                return ((IsUserAuthorizedToManageThisCustomDeviceResponse)(this.results[0]));
            }
        }
    }
}
