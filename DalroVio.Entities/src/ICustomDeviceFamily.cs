namespace DalroVio.Entities
{
    /// <summary>
    /// Family of the custom models loaded from model files rather than built into the program.
    /// </summary>
    public interface ICustomDeviceFamily : IDeviceFamily
    {
    }
}
