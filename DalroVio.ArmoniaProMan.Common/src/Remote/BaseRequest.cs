namespace DalroVio.ArmoniaProMan.Common.Remote
{
    using DalroVio.ArmoniaProMan.Common.Interfaces;

    /// <summary>
    /// base message to be send from remote control
    /// </summary>
    public class BaseRequest : IRequestResponse
    {
        /// <summary>
        /// Request tag to cache operation
        /// </summary>
        public string Tag { get; set; }

        /// <summary>
        /// Rest ID
        /// </summary>
        public virtual RequestResponseID ID { get; set; }

        /// <summary>
        /// ValidateRq data
        /// </summary>
        /// <returns>Validation Result</returns>
        public virtual bool ValidateRequest() => true;
    }
}
