using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    /// <summary>
    /// The device accepted the command (Command) and has nothing more to tell about it.
    /// </summary>
    public class ReportAccept : Operation
    {
        public override string ToString()
        {
            return $"Accepted: {Command?.CommandId}";
        }

        /// <summary>
        /// The device accepted the command but with warnings (Warnings).
        /// </summary>
        public class WithWarnings : ReportAccept
        {
            public string Warnings { get; set; }

            public override string ToString()
            {
                return $"Accepted: {Command?.CommandId} ({Warnings})";
            }
        }
    }
}
