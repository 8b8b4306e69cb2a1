/*
 * Carries a non-nullable enable or disable setting, so Serialize always appends its digit after
 * the command text; parsing accepts one ASCII digit byte.
 */
using GarroTo.Communication.Enums;
using System;
using System.IO;
using System.Text;

namespace GarroTo.Communication.Event
{
    public class BaseActiveEvent : BaseCommand<EnableStatusEnum>
    {
        /// <summary>
            /// Initializes a new instance of the <see cref="BaseActiveEvent"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public BaseActiveEvent(string command) : base(command)
        {
        }

        protected override byte[] SerializeParameter()
        {
            // An unset Param is Disable and is still written, as "0", byte 0x30.
            return Encoding.ASCII.GetBytes(((int)Param).ToString());
        }

        public override EnableStatusEnum ParseParam(byte[] data)
        {
            if (data.Length != 1)
            {
                throw new InvalidDataException();
            }

            // A non-digit byte makes int.Parse throw FormatException rather than
            // InvalidDataException.
            int status = int.Parse(Encoding.ASCII.GetString(data));

            if (!Enum.IsDefined(typeof(EnableStatusEnum), status))
            {
                throw new InvalidDataException();
            }

            return (EnableStatusEnum)status;
        }
    }
}
