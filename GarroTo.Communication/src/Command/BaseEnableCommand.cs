/*
 * Carries an enable or disable setting as a nullable parameter, sent after the command text as one
 * ASCII digit and parsed back from one byte.
 */
using GarroTo.Communication.Enums;
using System;
using System.IO;
using System.Text;

namespace GarroTo.Communication.Command
{
    public class BaseEnableCommand : BaseCommand<EnableStatusEnum?>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseEnableCommand"/> class.
        /// </summary>
        /// <param name="command">The command.</param>
        public BaseEnableCommand(string command) : base(command)
        {
        }

        protected override byte[] SerializeParameter()
        {
            // Serialize calls this only when Param is non-null; Enable becomes byte 0x31.
            return Encoding.ASCII.GetBytes(((int)Param.Value).ToString());
        }

        public override EnableStatusEnum? ParseParam(byte[] data)
        {
            if (data.Length != 1)
            {
                throw new InvalidDataException();
            }

            int status = int.Parse(Encoding.ASCII.GetString(data));

            // A digit outside 0 and 1, such as "7", parses but is rejected here.
            if (!Enum.IsDefined(typeof(EnableStatusEnum), status))
            {
                throw new InvalidDataException();
            }

            return (EnableStatusEnum)status;
        }
    }
}
