namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Infrastructure over a memento of an IReadOnlyLayer
    /// </summary>
	public interface IReadOnlyLayer : ILayer
    {
        /// <summary>
        /// Gets the underlying layer
        /// </summary>
        ILayer ReferenceLayer { get; }
    }
}
