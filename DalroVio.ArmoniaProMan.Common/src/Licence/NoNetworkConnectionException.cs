/*
 * VerifyCodeWithServer and IsActive throw this in place of failures while calling the vendor
 * service.
 */
using System;
namespace DalroVio.ArmoniaProMan.Common.Licence
{
    public class NoNetworkConnectionException:Exception
    {
        public NoNetworkConnectionException()
        { 
        }

        public NoNetworkConnectionException(string message):base(message) { }
    }
}
