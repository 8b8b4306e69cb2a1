using System;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Components.Base
{
    /// <summary>
    /// Remote component for byte arrays: the remote state is a private copy of the reported array,
    /// so a later change to the caller's buffer does not alter it.
    /// </summary>
    public class RemoteComponentByteArray : RemoteComponent<byte[]>
    {
        public RemoteComponentByteArray(IComponentContainer container, IStateDetails<byte[]> stateDetails)
            : base(container, stateDetails)
        {
        }

        public RemoteComponentByteArray(IComponentContainer container, IStateDetails<byte[]> stateDetails, string name)
            : base(container, stateDetails, name)
        {
        }

        public override bool UpdateRemoteState(byte[] value)
        {
            byte[] copy = null;
            if (value != null)
            {
                copy = new byte[value.Length];
                Array.Copy(value, copy, value.Length);
            }

            return base.UpdateRemoteState(copy);
        }
    }
}
