namespace DalroVio.Audio.Common.DSP4.Commands.CustomerSpare
{
    /// <summary>
    /// Writes the customer spare area as a raw byte payload, sent whole in one request.
    /// </summary>
    public class SetCustomerSpareArea : BaseCommand
    {
        public byte[] Data { get; private set; }

        public SetCustomerSpareArea(byte[] data)
        {
            Data = data;
        }
    }
}
