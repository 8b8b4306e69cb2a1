/*
 * Exception that VerifyCodeWithServer throws when the vendor code does not parse as hexadecimal.
 */
using System;

namespace DalroVio.ArmoniaProMan.Common.Licence
{
    public class InvalidVendorCodeException:ApplicationException
    {
        public InvalidVendorCodeException()
        { 
        }

        public InvalidVendorCodeException(string message):base(message){}
    }
}
