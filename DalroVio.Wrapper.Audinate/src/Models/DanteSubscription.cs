namespace DalroVio.Wrapper.Audinate.Models
{
    /// <summary>
    /// Represents a reception subscription to a transmitter, identified by the rx channel and the transmitter name.
    /// </summary>
    /// <param name="RxChannel">The rx channel id to subscribe</param>
    /// <param name="Transmitter">The transmitter name</param>
    public readonly record struct DanteSubscription(uint RxChannel, string Transmitter);
}
