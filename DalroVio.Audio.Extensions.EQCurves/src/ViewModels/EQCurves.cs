using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using Armonia.UI.ViewModels.Workspace;
using Armonia.UI.Workspace;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.EQCurves.Curves;
using DalroVio.Audio.Extensions.EQCurves.Model;

namespace DalroVio.Audio.Extensions.EQCurves.ViewModels
{
    /// <summary>
    /// The interactive-tuning pane: the list of stored EQ curves (one item a curve the curves manager
    /// holds), import and delete of curves, the math popover over the list and the plug-in's options.
    /// The plug-in hands it to the workspace as its interactive-tuning pane.
    /// </summary>
    [Export]
    public class EQCurves : WorkspacePane
    {
        private readonly BindableCollection<BaseListItem> m_items = new BindableCollection<BaseListItem>();
        private EQCurvesOptionItem m_eqCurvesOptions;
        private MathPopoverViewModel m_mathPopover;

        public EQCurves()
            : base(new Guid(EQCurvesPlugin.PLUGIN_GUID), WorkspacePanePosition.Right)
        {
        }

        /// <summary>
        /// The list items: one for each stored curve of the curves manager.
        /// </summary>
        public IObservableCollection<BaseListItem> Items => m_items;

        public EQCurvesOptionItem EQCurvesOptions
        {
            get { return m_eqCurvesOptions; }
            set
            {
                if (m_eqCurvesOptions == value)
                    return;
                m_eqCurvesOptions = value;
                NotifyOfPropertyChange(() => EQCurvesOptions);
            }
        }

        public MathPopoverViewModel MathPopover
        {
            get { return m_mathPopover; }
            private set
            {
                m_mathPopover = value;
                NotifyOfPropertyChange(() => MathPopover);
            }
        }

        /// <summary>
        /// The stored curves are loaded once, when the pane is first shown; the list follows the
        /// curves manager from then on.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            CurvesManager.Istance.Curves.CollectionChanged += curves_CollectionChanged;
            CurvesManager.Istance.LoadStoredCurves();
            refreshItems();
            MathPopover = new MathPopoverViewModel(m_items);
        }

        public bool ImportCurve(string filePath)
        {
            return CurvesManager.Istance.ImportCurve(filePath);
        }

        public bool DeleteCurve(CurveListItem item)
        {
            return CurvesManager.Istance.DeleteCurve(item.Curve);
        }

        private void curves_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            refreshItems();
        }

        /// <summary>
        /// Drops the items whose curve the manager no longer holds and adds one for each new stored
        /// curve, keeping the items that are still valid (and their state).
        /// </summary>
        private void refreshItems()
        {
            var curves = CurvesManager.Istance.Curves.OfType<ImportedEQCurve>().ToList();
            foreach (var gone in m_items.OfType<CurveListItem>().Where(i => !curves.Contains(i.Curve)).ToList())
            {
                m_items.Remove(gone);
                gone.Dispose();
            }
            foreach (var curve in curves.Where(c => !m_items.OfType<CurveListItem>().Any(i => i.Curve == c)))
            {
                m_items.Add(new CurveListItem(curve));
            }
        }
    }
}
