namespace DalroVio.ArmoniaProMan.Common.Remote
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using DalroVio.ArmoniaProMan.Common.Interfaces;

    /// <summary>
    /// base message to be send from remote control
    /// </summary>
    public class BaseResponse : IRequestResponse
    {
        /// <summary>
        /// Tag received from request to trace cache operation
        /// may be null!
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Rest ID
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public virtual RequestResponseID ID { get; set; }

        /// <summary>
        /// response result
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// response result description
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Default ctor
        /// </summary>
        public BaseResponse()
        {
            // Starts at -1 so a response stays invalid until a handler sets Result to zero or
            // more, since IsValid accepts any non-negative value. Message starts empty rather than
            // null.
            Result = -1;
            Message = string.Empty;
        }

        /// <summary>
        /// Verifies if the response is acceptable
        /// </summary>
        /// <returns> Is valid</returns>
        public bool IsValid() => Result >= 0;
    }
}
