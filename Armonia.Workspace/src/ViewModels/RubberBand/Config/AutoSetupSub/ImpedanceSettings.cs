/*
 * Tracks whether the workspace selection holds items that expose a measured impedance, and opens
 * an inspection view for them. On each selection change CanInspect is recomputed. Under the BCKP
 * or DSP version any such item counts; otherwise only items whose measured impedance remote state
 * is above zero count. Inspect applies the same filter to build a list and, when the list is not
 * empty, makes an InspectImpedance built from this object and that list the current workspace's
 * active view model.
 */
using System.Linq;
using Armonia.Workspace.Localization;
using Armonia.Workspace.States.Config;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Extensions;
using DalroVio.Versioning;

namespace Armonia.Workspace.ViewModels.RubberBand.Config.AutoSetupSub
{
    public class ImpedanceSettings : BaseRubberBand
    {
        #region Private members
        private bool m_canInspect;
        #endregion

        #region Properties

        public AutoSetup Father { get; private set; }
        public bool CanInspect
        {
            get { return m_canInspect; }
            private set
            {
                if (m_canInspect == value) return;
                m_canInspect = value;
                NotifyOfPropertyChange("CanInspect");
            }
        }
        #endregion

        #region Init
        public ImpedanceSettings(States.BaseWorkspaceState parent, AutoSetup father)
            : base(parent)
        {
            Father = father;
        }
        #endregion

        #region Private methods
        #endregion

        #region Protected methods
        protected override void WorkspaceState_SelectedItemsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var itemsImp = Parent.SelectedItems.OfType<IProvideMeasuredImpedance>();

            // This filter must stay the same as the one in Inspect. If the two differ, the inspect
            // action can be enabled while Inspect finds no item and returns silently.
            CanInspect = VersionHandler.IsAny(DalroVio.Versioning.VersionType.BCKP, DalroVio.Versioning.VersionType.DSP)
                ? itemsImp.Any() 
                : itemsImp.Any(i => i.MeasuredImpedance.RemoteState > 0);

            base.WorkspaceState_SelectedItemsChanged(sender, e);
        }
        protected override bool IsWorkspaceStateSupported(States.BaseWorkspaceState state)
        {
            return state is ConfigAutoSetup;
        }
        #endregion

        #region Public methods
        public void Inspect()
        {
            // ToList fixes the item set at the time of the call, so the inspection view keeps the
            // same items if the selection changes later.
            var itemsImp = VersionHandler.IsAny(DalroVio.Versioning.VersionType.BCKP, DalroVio.Versioning.VersionType.DSP)
                ? Parent.SelectedItems.OfType<IProvideMeasuredImpedance>().ToList()
                : Parent.SelectedItems.OfType<IProvideMeasuredImpedance>().Where(i => i.MeasuredImpedance.RemoteState > 0).ToList();

            // Leaves the active view unchanged when no item passes the filter. For example,
            // outside BCKP and DSP, a selection where every item reports an impedance of 0 opens
            // nothing.
            if (itemsImp.Count == 0) return;

            Parent.CurrentWorkspace.ActiveViewModel = new ImpedanceSettingsSub.InspectImpedance(this, itemsImp);
        }

        #endregion
    }
}
