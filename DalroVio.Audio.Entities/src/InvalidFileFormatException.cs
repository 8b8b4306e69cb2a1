/*
 * Defines an exception that carries two settable integer ids, FileFamilyId and ValidFamilyId. Both
 * constructors fill them from their arguments, along with the message and, in the second
 * constructor, an inner exception.
 */
using System;

namespace DalroVio.Audio.Windows
{
    public class InvalidFileFormatException : Exception
    {
        public InvalidFileFormatException(string message, int fileFamilyId, int validFamilyId) : base(message)
        {
            FileFamilyId = fileFamilyId;
            ValidFamilyId = validFamilyId;
        }

        public InvalidFileFormatException(string message, int fileFamilyId, int validFamilyId, Exception innerException)
            : base(message, innerException)
        {
            FileFamilyId = fileFamilyId;
            ValidFamilyId = validFamilyId;
        }

        /// <summary>
        /// Both ids have public setters, so a handler can change them after the exception is
        /// constructed.
        /// </summary>
        public int FileFamilyId { get; set; }

        public int ValidFamilyId { get; set; }
    }
}
