using GarroTo.Communication.Interface;
using System.Collections.Generic;
using System.Text;

namespace GarroTo.Communication
{
    /// <summary>
    /// Adds a typed parameter to the frame, placed between the command text and the terminator.
    /// </summary>
    public abstract class BaseCommand<T> : BaseCommand, ICommand<T>, ICommand
    {
        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        public T Param { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseCommand"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        protected BaseCommand(string command) : base(command)
        {

        }
        /// <summary>
        /// Serialize the command's param
        /// </summary>
        /// <returns>The param serialized</returns>
        protected abstract byte[] SerializeParameter();
        /// <summary>
        /// Parse the array of byte and create an instance of the param
        /// </summary>
        /// <param name="data">The byte representing the param</param>
        /// <returns>The param instance</returns>
        public abstract T ParseParam(byte[] data);

        /// <summary>
        /// Used for logging; a null Param shows as empty after the colon.
        /// </summary>
        public override string ToString()
        {
            return $"{Command}: {Param }";
        }

        /// <summary>
        /// Serialize the command
        /// </summary>
        /// <returns>The serialized command</returns>
        public override byte[] Serialize()
        {
            List<byte> data = new List<byte>();
            // Parameter bytes follow the command text directly, with no separator between them.
            data.AddRange(Encoding.ASCII.GetBytes(Command));
            // A null Param is simply left out, giving just command plus terminator, so
            // SerializeParameter is only ever called with a non-null Param.
            if(Param!=null)
                data.AddRange(SerializeParameter());
            data.AddRange(m_crlf);
            return data.ToArray();
        }

        public override void LoadParam(byte[] data)
        {
            // Parsing failures from ParseParam propagate; Param keeps its old value when parsing
            // throws.
            Param = ParseParam(data);
        }
    }
}
