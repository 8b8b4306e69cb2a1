/*
 * ApplicationException subtype offering a parameterless constructor and one that takes a message.
 */
using System;

namespace DalroVio.ArmoniaProMan.Common.Licence
{
    public class NotActiveVendorException:ApplicationException
    {
        public NotActiveVendorException()
        { 
        }

        public NotActiveVendorException(string message):base(message){}
    }
}
