/*
 * Operation that carries a VoltagesStatus value, assigned only in the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateVoltages : Operation
    {
        private readonly VoltagesStatus m_Status;

        public VoltagesStatus Status
        {
            get { return m_Status; }
        }

        public UpdateVoltages(VoltagesStatus status)
        {
            m_Status = status;
        }
    }
}
