/*
 * Carries the device keys affected by a change in an external client's locking, and exposes them
 * through a read-only list.
 */
using DalroVio.Extensions;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Flexa.Operations
{
    public class ExternalClientLockingChangeOperation : BaseOperation
    {
        public IReadOnlyList<String> DeviceKeys { get; }

        public ExternalClientLockingChangeOperation(IList<string> deviceKeys) : base()
        {
            DeviceKeys = deviceKeys.AsReadOnly();
        }
    }
}
