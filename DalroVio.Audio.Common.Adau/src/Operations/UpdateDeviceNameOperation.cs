/*
 * Carries the device name for module 0, with surrounding NUL characters trimmed from the given
 * string.
 */
using System;

namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateDeviceNameOperation : BaseOperation
    {
        public string Name { get; private set; }
        public UpdateDeviceNameOperation(string name)
            : base(0)
        {
            Name = name.Trim('\0');
        }
    }
}
