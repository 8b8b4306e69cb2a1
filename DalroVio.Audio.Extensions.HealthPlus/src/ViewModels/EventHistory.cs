using System;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.Helpers;
using DalroVio.Audio.Extensions.HealthPlus.Localization;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Events;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;
using DalroVio.MVVM.SelectPathDialog;
using DalroVio.MVVM.Windows.Interfaces;
using Syncfusion.UI.Xaml.Grid;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// The event-history page of the health shell: the events of the event manager's register, as
    /// rows of the history grid, and their export to an Excel sheet.
    /// </summary>
    [Export]
    public class EventHistory : HealthPlusModel
    {
        private readonly IEventManager m_eventManager;
        private SfDataGrid m_grid;

        /// <summary>The rows of the history, newest first.</summary>
        public BindableCollection<ArmoniaEvent> Events { get; }

        /// <summary>Raised after <see cref="Events"/> has been rebuilt, so the grid re-applies its filters.</summary>
        public event EventHandler DataRefreshed;

        /// <summary>
        /// The history grid of the page's view (set by the view); the page's sort is applied to it.
        /// </summary>
        public SfDataGrid Grid
        {
            get => m_grid;
            set
            {
                m_grid = value;
                OnSortChanged();
            }
        }

        public override Brush Image => ImagesLibrary.History;

        public override Brush SelectedBackground => Resources.Resources.EventHistoryBg;

        public override string Subtitle => TextKeysHealthPlus.EventHistoryDescription.GetString();

        public override string Title => TextKeysHealthPlus.EventHistory.GetString();

        [ImportingConstructor]
        public EventHistory(IEventManager eventManager)
        {
            m_eventManager = eventManager;
            Events = new BindableCollection<ArmoniaEvent>();

            ((INotifyCollectionChanged)m_eventManager.EventRegistry).CollectionChanged += eventRegistry_CollectionChanged;
            RefreshEvents();
        }

        private void eventRegistry_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshEvents();
        }

        /// <summary>Rebuilds the rows from the event register.</summary>
        public void RefreshEvents()
        {
            var events = m_eventManager.EventRegistry.ToList()
                .OrderByDescending(x => x.Timestamp)
                .Select(x => x.ToArmoniaEvent())
                .ToList();

            Events.Clear();
            Events.AddRange(events);

            DataRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The grid takes the page's sort.</summary>
        protected override void OnSortChanged()
        {
            if (m_grid == null || SortColumnDescriptions == null)
            {
                return;
            }

            m_grid.SortColumnDescriptions.Clear();
            foreach (var description in SortColumnDescriptions)
            {
                m_grid.SortColumnDescriptions.Add(description);
            }
        }

        /// <summary>Asks where to save and writes the history there as an Excel sheet.</summary>
        public void ExportToExcel()
        {
            var selectedPath = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(null,
                new SelectPathDialogOptions(SelectPathDialogMode.SaveFile)
                {
                    Title = TextKeysHealthPlus.EventHistory.GetString(),
                    Filter = "Excel|*.xlsx",
                    FileName = "EventHistory.xlsx"
                });
            if (selectedPath.WasCanceled) return;
            var path = selectedPath.Paths.FirstOrDefault();
            if (string.IsNullOrEmpty(path)) return;

            EventsExcelExporter.Export(path, Events.ToList(), new[]
            {
                TextKeysHealthPlus.TEXT_Date.GetString(),
                TextKeysHealthPlus.TEXT_Type.GetString(),
                TextKeysHealthPlus.TEXT_Priority.GetString(),
                TextKeysHealthPlus.TEXT_Description.GetString()
            }, TextKeysHealthPlus.EventHistory.GetString());
        }
    }
}
