/*
 * Carries a preset name with leading and trailing NUL characters removed. A null name throws in
 * the constructor.
 */
using DalroVio.Entities;
using System;

namespace DalroVio.Audio.Common.Adau.Operations
{
    public class UpdateCurrentPresetNameOperation : BaseOperation
    {
        public readonly string PresetName;
        public UpdateCurrentPresetNameOperation(uint id, string presetName)
            : base(id)
        {
            PresetName = presetName.Trim('\0');
        }
    }
}
