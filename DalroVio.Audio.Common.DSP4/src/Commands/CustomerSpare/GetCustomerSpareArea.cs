namespace DalroVio.Audio.Common.DSP4.Commands.CustomerSpare
{
    /// <summary>
    /// Reads the customer spare area.
    /// </summary>
    public class GetCustomerSpareArea : BaseCommand
    {
    }
}
