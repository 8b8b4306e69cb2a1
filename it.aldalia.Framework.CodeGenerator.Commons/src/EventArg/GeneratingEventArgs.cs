/*
 * Holds one Cancel flag, false by default; as a MarshalByRefObject it crosses application domains
 * by reference.
 */
using System;

namespace it.aldalia.Framework.CodeGenerator.Commons.EventArg {
    [Serializable]
    public class GeneratingEventArgs : MarshalByRefObject {

        private bool _cancel = false;
        public bool Cancel {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
