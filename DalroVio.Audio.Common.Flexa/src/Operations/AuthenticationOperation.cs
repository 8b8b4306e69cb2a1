/*
 * Reports the result of authentication. Authenticated is fixed at construction, and Features is
 * left null until a caller assigns it.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class AuthenticationOperation : BaseOperation
    {
        public bool Authenticated { get; private set; }
        public List<string> Features { get; set; }

        public AuthenticationOperation(bool authenticated) : base()
        {
            Authenticated = authenticated;
        }
    }
}
