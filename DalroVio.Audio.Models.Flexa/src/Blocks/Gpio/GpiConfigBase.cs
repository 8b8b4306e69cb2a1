/*
 * Abstract base that creates numberOfGpi Gpi child blocks and keeps them in step with
 * configuration held by a subclass, in both directions. A GPI mode change calls
 * UpdateConfigFromGpis, which runs the subclass's InnerUpdateConfigFromGpis. A subclass component
 * change handled by TriggersGpisUpdate_PropertyChanged schedules UpdateGpisFromConfig, which
 * writes EvaluateGpiMode into every GPI. A single m_isUpdating flag is shared by both directions,
 * by initialization and by SetStatus. It stops one direction from triggering the other mid-pass
 * and suppresses syncing while a status is applied. After a successful initialization, the GPIs
 * are refreshed from the configuration.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using DalroVio.Audio.Common;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.Flexa.Blocks.Gpio
{
    public abstract class GpiConfigBase : BlockBase
    {
        #region Fields
        private bool m_isUpdating;
        #endregion

        #region Properties
        public IReadOnlyList<Gpi> Gpis { get; }
        #endregion

        #region Constructors
        protected GpiConfigBase(string blockId, IComponentContainer parent, int numberOfGpi)
            : base(blockId, parent)
        {
            var gpis = new List<Gpi>(numberOfGpi);
            for (var i = 0; i < numberOfGpi; i++)
            {
                // The block id gpi.{i} and GlobalIndex i are what subclasses use to pair each GPI
                // with its configuration entry.
                var gpi = new Gpi($"gpi.{i}", this) { GlobalIndex = i };
                gpi.Mode.PropertyChanged += GpiMode_PropertyChanged;
                gpis.Add(gpi);
                AddBlock(gpi);
            }
            // The list is exposed as a read-only wrapper, so callers cannot add or remove GPIs.
            Gpis = gpis.AsReadOnly();
        }
        #endregion

        #region Events
        private void GpiMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditableComponent<GpiMode>.EditableState))
                UpdateConfigFromGpis();
        }

        protected void TriggersGpisUpdate_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(EditableComponent<GpiMode>.EditableState))
                Task.Factory.StartNewCollective(UpdateGpisFromConfig, 400);
        }
        #endregion

        #region Overriden Methods
        protected override void DisposeComponents()
        {
            foreach (var gpi in Gpis)
            {
                gpi.Mode.PropertyChanged -= GpiMode_PropertyChanged;
            }
            base.DisposeComponents();
        }

        public override void OnInitializationFailed(InitializationFailedEventArgs args)
        {
            // Clearing the flag on failure keeps later sync calls from being blocked for good.
            m_isUpdating = false;
            base.OnInitializationFailed(args);
        }
        public override void OnInitializationStarted(InitializationStartedEventArgs args)
        {
            m_isUpdating = true;
            base.OnInitializationStarted(args);
        }
        public override void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
            m_isUpdating = false;
            base.OnInitializationSucceeded(args);
            // The flag was cleared just before this call, so the refresh is not skipped.
            UpdateGpisFromConfig();
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            // The previous flag is restored rather than cleared. Example: during initialization
            // the flag is true and stays true after SetStatus, so syncing remains off until
            // initialization ends.
            var wasUpdating = m_isUpdating;
            m_isUpdating = true;
            base.SetStatus(status, operation);
            m_isUpdating = wasUpdating;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// EvaluateGpiMode maps the configuration to a GPI mode. InnerUpdateConfigFromGpis writes
        /// the configuration from the GPIs and always runs with the flag set.
        /// </summary>
        protected abstract GpiMode EvaluateGpiMode(Gpi gpi);
        protected abstract void InnerUpdateConfigFromGpis();

        public void UpdateConfigFromGpis()
        {
            // While UpdateGpisFromConfig is writing GPI modes, each resulting
            // GpiMode_PropertyChanged lands here and returns at once, so the configuration is not
            // rewritten mid-pass.
            if (m_isUpdating) return;
            m_isUpdating = true;
            InnerUpdateConfigFromGpis();
            m_isUpdating = false;
        }

        public void UpdateGpisFromConfig()
        {
            if (m_isUpdating) return;
            m_isUpdating = true;
            foreach (var gpi in Gpis)
                gpi.Mode.EditableState = EvaluateGpiMode(gpi);
            m_isUpdating = false;
        }
        #endregion
    }
}
