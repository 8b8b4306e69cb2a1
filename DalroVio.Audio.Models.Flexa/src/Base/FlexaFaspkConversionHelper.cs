/*
 * Builds a three-field, comma-separated device string (value, lock pass code, lock enable flag)
 * for either a component or a block. ComponentToDeviceString and BlockToDeviceString just join the
 * per-field getters, which share no state. For components only the value field carries data; for
 * blocks only the two lock fields do, and only when the block implements ISupportLockProcessArea.
 */
using System;
using DalroVio.Audio.Common.Helper;
using DalroVio.Entities.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.SpeakerPreset;

namespace DalroVio.Audio.Models.Flexa.Base
{
    public class FlexaFaspkConversionHelper : BaseDeviceToAmpliConversionHelper
    {
        /// <summary>
        /// Takes the first text source that applies: the component's own snapshot conversion, then
        /// its State's, then for editable components the EditableState's conversion, an enum path
        /// or the general conversion, and finally ConvertObjectToDeviceString on State. State is
        /// read before any check, so component must not be null.
        /// </summary>
        public string GetValueString(IComponent component)
        {
            string valueString;
            IProvideStringConversionForFlexaSnapshot curConv = component as IProvideStringConversionForFlexaSnapshot;
            IProvideStringConversionForFlexaSnapshot curState = component.State as IProvideStringConversionForFlexaSnapshot;

            IEditableComponent editable = component as IEditableComponent;

            if (curConv != null)
            {
                valueString = curConv.ToFlexaSnapshotString("");
            }
            else if (curState != null)
            {
                valueString = curState.ToFlexaSnapshotString("");
            }
            else if (editable != null)
            {
                IProvideStringConversionForFlexaSnapshot editableCur = editable.EditableState as IProvideStringConversionForFlexaSnapshot;
                if (editableCur != null)
                {
                    valueString = editableCur.ToFlexaSnapshotString("");
                }
                else if (editable.EditableState is Enum)
                {
                    try
                    {
                        // A boxed uint-backed enum is unboxed as uint and cast to int, so in the
                        // default unchecked context 4294967295 is written as -1; if this throws,
                        // the catch uses the general conversion.
                        if (((Enum)editable.EditableState).GetTypeCode() == TypeCode.UInt32)
                            valueString = ((int)(uint)editable.EditableState).ToString();
                        else
                            valueString = ConvertObjectToDeviceString(editable.EditableState);
                    }
                    catch (Exception)
                    {
                        valueString = ConvertObjectToDeviceString(editable.EditableState);
                    }
                }
                else
                {
                    valueString = ConvertObjectToDeviceString(editable.EditableState);
                }
            }
            else
            {
                valueString = ConvertObjectToDeviceString(component.State);
            }

            // The value is always quoted, so even empty text yields a pair of quote characters.
            return "\"" + SpeakerV2Common.ReplaceBadChars(valueString, false) + "\"";
        }
        public string GetValueString(IBlock block)
        {
            return "";
        }
        public string GetLockPassString(IComponent component)
        {
            return "";
        }
        public string GetLockPassString(IBlock block)
        {
            ISupportLockProcessArea lock_interface = block as ISupportLockProcessArea;

            if (lock_interface != null)
            {
                // A null code, like a block without lock support, leaves the field empty.
                string lockcode = lock_interface.LockingComponent.GetCode();
                
                if (lockcode != null)
                    return "\"" + lockcode + "\"";
            }

            return "";
        }
        public string GetLockEnableString(IComponent component)
        {
            return "0";
        }
        public string GetLockEnableString(IBlock block)
        {
            ISupportLockProcessArea lock_interface = block as ISupportLockProcessArea;

            if (lock_interface != null)
            {
                if (!lock_interface.LockingComponent.IsLocked)
                    return "0";
                else
                    return "1";
            }

            return "0";
        }
        public string ComponentToDeviceString(IComponent component)
        {
            // A component whose value text is 12 gives "12",,0 with the quotes kept, because the
            // pass field is always empty and the enable field always 0 for components.
            return this.GetValueString(component) + "," + this.GetLockPassString(component) + "," + this.GetLockEnableString(component);
        }
        public string BlockToDeviceString(IBlock block)
        {
            // A locked block with code 1234 gives ,"1234",1 because the block value field is
            // always empty.
            return this.GetValueString(block) + "," + this.GetLockPassString(block) + "," + this.GetLockEnableString(block);
        }
    }
}
