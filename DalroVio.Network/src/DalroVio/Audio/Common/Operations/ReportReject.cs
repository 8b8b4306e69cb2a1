using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    /// <summary>
    /// The device (or the protocol on its behalf) refused the command (Command); Reason tells why.
    /// </summary>
    public class ReportReject : Operation
    {
        public ReportReject(string reason)
        {
            Reason = reason;
        }

        public string Reason { get; }

        public override string ToString()
        {
            return $"Rejected: {Command?.CommandId} ({Reason})";
        }
    }
}
