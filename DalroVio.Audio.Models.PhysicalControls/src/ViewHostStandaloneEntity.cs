using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Firmware;
using DalroVio.Utilities;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.PhysicalControls
{
    /// <summary>
    /// A PC that runs the views host on its own (standalone server): it keeps its name in step with the host through
    /// the install-sys sync of its base, takes part in the views-host redundancy under its views host id and can be
    /// preferred or excluded among the views hosts.
    /// </summary>
    public class ViewHostStandaloneEntity : BaseInstSysSyncEntity.ServerPortProvider, IViewHostStandaloneEntity
    {
        #region Public properties

        public IEditableComponent<bool> Excluded { get; }

        public IEditableComponent<bool> Preferred { get; }

        /// <summary>
        /// True when the host stands on the speaker side of the workspace.
        /// </summary>
        public bool IsSpeakerSide { get; set; }

        /// <summary>
        /// Identifies the host among the views hosts.
        /// </summary>
        public uint ViewsHostId { get; private set; }

        #endregion Public properties

        #region Constructor

        public ViewHostStandaloneEntity(IComponentAwareEntityModel model, Guid? guid = null, IEntityModel ownerModel = null)
            : base(model, guid, ownerModel)
        {
            // The new id is one more than the highest id held by the views hosts of the audio system, or 1 when there
            // are none.
            List<uint> currentIds = PIoC.Get<IAudioPluginHost>().AudioSystem.Entities
                                        .OfType<IViewHostStandaloneEntity>()
                                        .Select(x => x.ViewsHostId).ToList();
            ViewsHostId = currentIds.Count > 0 ? currentIds.Max() + 1 : 1;

            Preferred = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(Preferred) };
            Excluded = new EditableComponent<bool>(this, new StateDetails<bool>(false)) { Name = nameof(Excluded) };

            InitializeComponents();
            RegisterOperations();
        }

        #endregion Constructor

        #region AbstractEntity overriders

        /// <summary>
        /// A views host reports no alarm of its own.
        /// </summary>
        public override IEnumerable<AlarmSentry> GetAlarmsSentries()
        {
            yield break;
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield return Preferred;
            yield return Excluded;

            foreach (IComponent component in base.GetComponents())
                yield return component;
        }

        /// <inheritdoc />
        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Partial)
        {
            BaseStatus status = base.GetStatus(operation);

            // Kept as the Verso keeps its physical id.
            if (operation is StatusOperation.Send or StatusOperation.Save or StatusOperation.ForTransport)
                status.Registry[nameof(ViewsHostId)] = ViewsHostId;

            return status;
        }

        protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Partial)
        {
            if (operation is StatusOperation.Send or StatusOperation.ForTransport)
                if (status.Registry.TryGetValue(nameof(ViewsHostId), out object val) && val != null && uint.TryParse(val.ToString(), out uint id))
                    ViewsHostId = id;

            base.InnerSetStatus(status, operation);
        }

        #endregion AbstractEntity overriders

        #region IInstSysStatusAware

        public ViewsHostStatus GetInstallSysStatus()
        {
            // While linked, the serial is the easy-swap id of the remote wrapper when it has one.
            RemoteEntityWrapper wrapper = IsLinked
                                              ? PIoC.Get<IAudioPluginHost>().AudioSystem.RemoteEntities.FirstOrDefault(x => x.LinkId == LinkId)
                                              : null;
            return new ViewsHostStatus
            {
                Id = ViewsHostId,
                Model = Model.UniqueId,
                Name = Name,
                SerialNumber = string.IsNullOrEmpty(wrapper?.EasySwapId) ? Serial : wrapper.EasySwapId,
                MinFirmwareVersion = (Model as IProvideFirmwareReferences)?.ReferenceFwVersion.ReferenceFirmwareVersion.ToString(),
            };
        }

        /// <summary>
        /// The views host only sends its record to the server; a status read back is never applied.
        /// </summary>
        public bool SetInstallSysStatus(ViewsHostStatus status) => false;

        #endregion IInstSysStatusAware

        #region IRedundancyPriorityStatusAware

        /// <inheritdoc />
        public RedundancyPriorityStatus GetRedundancyPriorityStatus() => new RedundancyPriorityStatus
        {
            Id = ViewsHostId,
            Type = RedundancyServerType.ViewsHost,
        };

        #endregion
    }
}
