using DalroVio.ArmoniaProMan.Common.Remote;

namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// A message of the remote control: a request it sends or the response it gets back
    /// </summary>
    public interface IRequestResponse
    {
        /// <summary>
        /// Tag the remote control puts on a request; the response carries it back
        /// </summary>
        string Tag { get; set; }

        /// <summary>
        /// Which request this is, or answers
        /// </summary>
        RequestResponseID ID { get; set; }
    }
}
