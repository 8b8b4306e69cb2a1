/*
 * Serializable holder for one string code: empty with the parameterless constructor, otherwise
 * whatever is passed in, null included.
 */
using System;

namespace it.aldalia.Framework.Client.Actions
{
    [Serializable]
    public class ActionCode
    {
        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public ActionCode()
        {
            _code = String.Empty;
        }

        public ActionCode(string code)
        {
            _code = code;
        }
    }
}
