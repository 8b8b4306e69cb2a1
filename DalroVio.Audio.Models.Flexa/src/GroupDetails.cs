using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Blocks.Groups;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using Component = DalroVio.Audio.Common.Components.StringComponent;
using Enable = DalroVio.Audio.Common.Components.Enable;
using static DalroVio.Audio.Common.Components.StateDetailsEnum;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Amplifier output group.
    /// </summary>
    public class GroupDetails : LockableBlockBase, ISkipOnImportPam, IForceEditableStateOnComponents
    {
        /// <summary>
        /// Only GroupEnabled is answered from this table, with BooleanStateDetails(false); every
        /// other id goes to the base class.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails>
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                {
                    GroupEnabled, new BooleanStateDetails(false)
                }
            };

        /// <summary>
        /// Output group input path equalizer block.
        /// </summary>
        public GroupInputEq Equalizer { get; set; }

        /// <summary>
        /// Output group input path gain block.
        /// </summary>
        public GainProcessingBlock Gain { get; set; }

        /// <summary>
        /// Output group delay block.
        /// </summary>
        public FlexaInputDelayProcessingBlock Delay { get; set; }

        /// <summary>
        /// Output group mute block.
        /// </summary>
        public MuteProcessingBlock Mute { get; set; }

        /// <summary>
        /// Id of this output group.
        /// </summary>
        public Component GUID { get; set; }

        /// <summary>
        /// Name given by client to this group.
        /// </summary>
        public Component GroupName { get; set; }

        /// <summary>
        /// Type of this group.
        /// </summary>
        public IntComponent GroupType { get; set; }

        /// <summary>
        /// Controls the enable state of the group.
        /// </summary>
        public Enable Enable { get; private set; }

        /// <summary>
        /// Polarity block.
        /// </summary>
        public PolarityProcessingBlock Polarity { get; private set; }

        /// <inheritdoc />
        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            IStateDetails<T> stateDetails;
            if (m_StateDetailsRegister.ContainsKey(objectId))
            {
                stateDetails = m_StateDetailsRegister[objectId] as IStateDetails<T>;
            }
            else
            {
                stateDetails = base.GetStateDetailsInternal<T>(objectId);
            }
            return stateDetails;
        }

        /// <inheritdoc />
        protected override void InnerInitialize()
        {
            // Base initialization runs first. The blocks and components below are registered as
            // they stand, so these properties must be assigned before InnerInitialize runs.
            base.InnerInitialize();

            // Enable and Polarity have private setters, so only this class can assign them before
            // registration.
            AddBlock(Equalizer);
            AddBlock(Mute);
            AddBlock(Gain);
            AddBlock(Delay);
            AddBlock(Polarity);

            AddComponent(Enable);
            AddComponent(GUID);
            AddComponent(GroupName);
            AddComponent(GroupType);
        }

        private void SetEnableCommand(bool x)
        {
            // Command paths are the block path plus a suffix; for a block path of "Groups.1", this
            // targets "Groups.1.Enable".
            InvokeCommand(new SetEnable(x, GetBlockPath() + ".Enable"));
        }

        private void SetGuidCommand(string x)
        {
            InvokeCommand(new SetStringValue(x, GetBlockPath() + ".Guid"));
        }

        private void SetNameCommand(string x)
        {
            InvokeCommand(new SetStringValue(x, GetBlockPath() + ".Name"));
        }

        private void SetTypeCommand(int x)
        {
            InvokeCommand(new SetIntValue(x, GetBlockPath() + ".Type"));
        }
    }
}
