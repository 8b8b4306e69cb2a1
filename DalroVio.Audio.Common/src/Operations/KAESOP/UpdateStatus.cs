/*
 * Operation that carries a KAESOPStatus value, set only by the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations.KAESOP
{
    public class UpdateStatus : Operation
    {
        public KAESOPStatus Status { get; private set; }

        public UpdateStatus(KAESOPStatus status)
        {
            Status = status;
        }
    }
}
