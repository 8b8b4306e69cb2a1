/*
 * Operation that carries one AudioDeviceStatus value, set once in the constructor.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Operations
{
    public class UpdateStatus : Operation
    {
        private readonly AudioDeviceStatus m_Status;
        public AudioDeviceStatus Status {get{ return m_Status; }}

        public UpdateStatus(AudioDeviceStatus status)
        {
            m_Status = status;
        }
    }
}
