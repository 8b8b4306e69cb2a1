using System;
using System.Collections.Generic;
using System.Text;

namespace GarroTo.Communication
{
    /// <summary>
    /// Base class for ECR command
    /// </summary>
    public abstract class BaseCommand
    {
        /// <summary>
        /// Gets the command.
        /// </summary>
        /// <value>The command.</value>
        public string Command { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommand"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        protected BaseCommand(string command)
        {
            // Stored as given; a null command would fail later when encoded.
            Command = command;
        }
        /// <summary>
        /// Include information from store (pgoement function or detailed operation)
        ///
        /// Override to change the value
        /// </summary>
        /// <returns><c>true</c> if include store, <c>false</c> otherwise.</returns>
        public virtual bool IncludeStore()
        {
            // Default is false; subclasses override to opt in.
            return false;
        }

        /// <summary>
        /// Loads the parameter.
        ///
        /// Override be default throw exception, override to change the behavior
        /// </summary>
        /// <param name="data">The data.</param>
        /// <exception cref="InvalidOperationException">You cannot load param in paramless object</exception>
        public virtual void LoadParam(byte[] data)
        {
            // Commands without a parameter reject any incoming parameter data instead of ignoring
            // it.
            throw new InvalidOperationException("You cannot load param in paramless object");
        }

        /// <summary>
        /// Serialize the command
        /// </summary>
        /// <returns>The serialized command</returns>
        public virtual byte[] Serialize()
        {
            // Frame is the command text in ASCII, then the terminator. Non-ASCII characters in
            // Command become '?' under ASCII encoding.
            List<byte> data = new List<byte>();
            data.AddRange(Encoding.ASCII.GetBytes(Command));
            data.AddRange(m_crlf);
            return data.ToArray();
        }

        /// <summary>
        /// Terminator appended after every serialized command. Despite the name, the shown bytes
        /// are used as they are, so both serializers and any reader must agree on exactly these two
        /// bytes.
        /// </summary>
        protected static readonly byte[] m_crlf = new byte[] { 0x19, 0x92 };
    }
}
