/*
 * Carries a module's firmware information text with leading and trailing NUL characters trimmed. A
 * null input throws.
 */
using System;
using DalroVio.Audio;

namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateFirmwareInfoOperation : BaseOperation
    {
        public string FirmwareInfo { get; private set; }

        public UpdateFirmwareInfoOperation(uint id, string _fwInfo)
            : base(id)
        {
            FirmwareInfo = _fwInfo.Trim('\0');
        }
    }
}
