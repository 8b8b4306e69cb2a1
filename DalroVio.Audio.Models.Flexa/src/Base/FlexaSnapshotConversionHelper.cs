/*
 * Builds a six-field, comma-separated snapshot string (value, lock group, lock pass code, lock
 * min, lock max, lock enable) for a component or a block. ComponentToDeviceString and
 * BlockToDeviceString fill one StringBuilder by calling the field methods in that fixed order, and
 * the getters share no state. For components only the value field varies and the enable field is a
 * fixed quoted 0; for blocks the value, group, min and max fields are always empty, and only the
 * pass and enable fields depend on ISupportLockProcessArea.
 */
using DalroVio.Audio.Common.Helper;
using DalroVio.Entities.Components;
using DalroVio.Entities;
using DalroVio.SpeakerPreset;
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Text;

namespace DalroVio.Audio.Models.Flexa.Base
{
    public class FlexaSnapshotConversionHelper : BaseDeviceToAmpliConversionHelper
    {
        /// <summary>
        /// Writes the quoted value straight into the caller's builder instead of returning it. The
        /// source is the first that applies: the component's own snapshot conversion, its State's,
        /// the editable state's, an enum or the general conversion of the editable state, and
        /// finally ConvertObjectToDeviceString on State. State is read first, so component must not
        /// be null.
        /// </summary>
        public void AppendValueString(IComponent component, StringBuilder builder)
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
                else
                {
                    IEncodableEditableComponent encodable = editable as IEncodableEditableComponent;
                    // For encodable components the decoded editable state, not the raw one, feeds
                    // the enum and general conversions below.
                    Object stateToUse = encodable != null ? encodable.DecodedEditableState : editable.EditableState;
                    
                    if (stateToUse is Enum)
                    {
                        try
                        {
                            // A uint-backed enum is written through an int cast, so in the default
                            // unchecked context 4294967295 becomes -1; any exception falls back to
                            // the general conversion.
                            if (((Enum)(stateToUse)).GetTypeCode() == TypeCode.UInt32)
                                valueString = ((int)(uint)stateToUse).ToString();
                            else
                                valueString = ConvertObjectToDeviceString(stateToUse);
                        }
                        catch (Exception)
                        {
                            valueString = ConvertObjectToDeviceString(stateToUse);
                        }
                    }
                    else
                    {
                        valueString = ConvertObjectToDeviceString(stateToUse);
                    }
                }
            }
            else
            {
                valueString = ConvertObjectToDeviceString(component.State);
            }

            // Both quotes are appended even when the value text is empty.
            builder.Append("\"");
            builder.Append(SpeakerV2Common.ReplaceBadChars(valueString, false));
            builder.Append("\"");
        }
        public string GetValueString(IBlock block)
        {
            return "";
        }
        #region "lock"
        public string GetLockGroupString(IComponent component)
        {
            return "";
        }
        public string GetLockGroupString(IBlock block)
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
                string lockcode = lock_interface.LockingComponent.GetCode();

                if (lockcode != null)
                    return "\"" + lockcode + "\"";
            }

            return "";
        }
        public string GetLockMinString(IComponent component)
        {
            return "";
        }
        public string GetLockMinString(IBlock block)
        {
            return "";
        }
        public string GetLockMaxString(IComponent component)
        {
            return "";
        }
        public string GetLockMaxString(IBlock block)
        {
            return "";
        }
        public string GetLockEnableString(IComponent component)
        {
            // Unlike the lock pass code, the enable field is returned with its quotes already
            // included.
            return "\"0\"";
        }
        public string GetLockEnableString(IBlock block)
        {
            ISupportLockProcessArea lock_interface = block as ISupportLockProcessArea;

            if (lock_interface != null)
            {
                // A locked block yields "1" with quotes and an unlocked one "0"; a block without
                // lock support also yields "0".
                if (!lock_interface.LockingComponent.IsLocked)
                    return "\"0\"";
                else
                    return "\"1\"";
            }

            return "\"0\"";
        }
        #endregion
        #region "device string components"

        public string ComponentToDeviceString(IComponent component)
        {
            StringBuilder convString = new StringBuilder();

            this.AppendValueString(component, convString);
            // Commas are appended even after empty fields, so the six positions stay fixed: a
            // component valued 12 gives "12",,,,,"0" with its quotes kept.
            convString.Append(",");
            convString.Append(this.GetLockGroupString(component));
            convString.Append(",");
            convString.Append(this.GetLockPassString(component));
            convString.Append(",");
            convString.Append(this.GetLockMinString(component));
            convString.Append(",");
            convString.Append(this.GetLockMaxString(component));
            convString.Append(",");
            convString.Append(this.GetLockEnableString(component));

            return convString.ToString();
        }

        public string BlockToDeviceString(IBlock block)
        {
            StringBuilder convString = new StringBuilder();

            // A locked block with code 1234 gives ,,"1234",,,"1".
            convString.Append(this.GetValueString(block));
            convString.Append(",");
            convString.Append(this.GetLockGroupString(block));
            convString.Append(",");
            convString.Append(this.GetLockPassString(block));
            convString.Append(",");
            convString.Append(this.GetLockMinString(block));
            convString.Append(",");
            convString.Append(this.GetLockMaxString(block));
            convString.Append(",");
            convString.Append(this.GetLockEnableString(block));

            return convString.ToString();
        }

        #endregion
    }
}
