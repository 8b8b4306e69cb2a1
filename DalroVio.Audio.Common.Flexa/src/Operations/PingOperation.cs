/*
 * Operation with no payload; constructing it only runs the base constructor.
 */
namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class PingOperation : BaseOperation
    {
        public PingOperation()
            : base()
        {
        }
    }
}
