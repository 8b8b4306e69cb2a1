using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Entities;
using DalroVio.Entities.Components;

namespace DalroVio.Audio.Models.PhysicalControls.Models
{
    /// <summary>
    /// The model of a touch panel (wall-mount controller): a remote device that syncs with the install-sys server
    /// and controls zones and sub-zones; it blinks to identify itself.
    /// </summary>
    public class TouchPanelModel : BaseRemoteableEntityModel, ITouchPanelModel
    {
        public const string UNIQUE_ID = "TOUCHPANELMODEL";

        public override string Category => "Physical Controls";

        public override string Description => "A touch panel controlling zones, sources and scenes";

        public override IDeviceFamily DeviceFamily => PhysicalControlModelfamily.Istance;

        public override Command IdentificationCommand => new Blink();

        public override int IdentificationTimeOut => 10; // Seconds

        public override string Manufacturer => "Garsalin";

        public override string Name => "Touch Panel";

        public override string ShortName => "WMT";

        public override string UniqueId => UNIQUE_ID;

        protected override void InitializePeriodicInvokes()
        {
        }

        protected override IEntity InternalCreateEntity(Guid? id) => new TouchPanelEntity(this, id);

        /// <summary>
        /// The touch panel's components carry their own details; none is registered by descriptor.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            details = null;
            return false;
        }

        public override Type GetCreateEntityType() => typeof(TouchPanelEntity);
    }
}
