using System;
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Commands
{
    /// <summary>
    /// Command to set the device name
    /// </summary>
    public class SetName : Command
    {
        private readonly bool m_IsShown;
        private readonly string m_Name;

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="name">New Device name</param>
        public SetName(string name):this(name, false)
        {

        }

        /// <summary>
        /// Constructor of the class
        /// </summary>
        /// <param name="name">New Device name</param>
        /// <param name="isShown">Is name shown on device</param>
        public SetName(string name, bool isShown)
        {
            // A null name is stored as an empty string. This keeps Name and the CommandId
            // concatenation free of null, so callers can read Name without a null check.
            if (name == null)
            {
                name = String.Empty;
            }

            m_Name = name;
            m_IsShown = isShown;
        }

        /// <summary>
        /// Get the Name name assigned to the device
        /// </summary>
        public string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Get if it will show on device screen
        /// </summary>
        public bool IsShown
        {
            get { return m_IsShown; }
        }

        /// <inheritdoc />
        public override string CommandId
        {
            // The id joins the display flag and the name. For example, a true flag and the name
            // "Amp1" append "TrueAmp1", so commands that differ in either part get different ids.
            get { return base.CommandId + m_IsShown + m_Name; }
        }
    }
}
