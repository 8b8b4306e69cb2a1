/*
 * Carries the outcome of a license check: a mail address, a user id and a trial flag.
 */
using System;

namespace DalroVio.MVVM
{
    public class CheckLicenseBoxReturn
    {
        /// <summary>
        /// True only when Mail has non-whitespace text and UserId is not Guid.Empty; IsTrial plays
        /// no part.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrWhiteSpace(Mail) && UserId != Guid.Empty;
        }

        public bool IsTrial
        {
            get;
            set;
        }

        public string Mail
        {
            get;
            set;
        }

        public Guid UserId
        {
            get;
            set;
        }
    }
}
