using System;

namespace DalroVio.Audio.Common.Flexa.Exceptions
{
    /// <summary>
    /// A device reply lacks a field, or holds a value the host does not know.
    /// </summary>
    public class FlexaMissingOrInvalidFieldsException : Exception
    {
        public FlexaMissingOrInvalidFieldsException(string message) : base(message)
        {
        }
    }
}
