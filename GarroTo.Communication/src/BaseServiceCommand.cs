using DalroVio.Services.Interfaces;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace GarroTo.Communication
{
    /// <summary>
    /// A GarroTo command exchanged with the local background service: the command text is the
    /// two-letter service code and the parameter travels as JSON text, which never holds the
    /// terminator bytes.
    /// </summary>
    public abstract class BaseServiceCommand<T> : BaseCommand<T>, IServiceMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseServiceCommand{T}"/> class.
        /// </summary>
        /// <param name="code">The two-letter service code.</param>
        protected BaseServiceCommand(string code) : base(code)
        {
        }

        public string Code => Command;

        protected override byte[] SerializeParameter()
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Param));
        }

        public override T ParseParam(byte[] data)
        {
            T param;
            try
            {
                param = JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data));
            }
            catch (JsonException e)
            {
                throw new InvalidDataException(e.Message, e);
            }

            // JSON takes any number for an enum; values outside it are rejected as in BaseEnableCommand.
            if (param is Enum value && !Enum.IsDefined(value.GetType(), value))
            {
                throw new InvalidDataException();
            }

            return param;
        }
    }
}
