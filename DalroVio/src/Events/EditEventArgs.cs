using System;

namespace DalroVio.Events
{
    /// <summary>
    /// Event data of the begin, end and cancel notices of an editable object's edit session.
    /// </summary>
    public class EditEventArgs : EventArgs
    {
        public static new readonly EditEventArgs Empty = new EditEventArgs();
    }
}
