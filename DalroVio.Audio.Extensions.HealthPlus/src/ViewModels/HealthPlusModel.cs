using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.Interfaces;
using DalroVio.Audio.Extensions.HealthPlus.Models;
using DalroVio.Controls.AttachedProperties.TextBlock;
using DalroVio.Entities;
using DalroVio.MVVM.Windows.Extensions;
using Syncfusion.UI.Xaml.Grid;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// Base of the pages of the health shell (the HealthPlus view model's menu items): the menu shows
    /// each page's title, subtitle and image, and the page's status (with the sort of its grid) is
    /// saved with the system.
    /// </summary>
    public abstract class HealthPlusModel : Screen, IStatusAware
    {
        private const string SORT_COLUMNS_REGISTRY_KEY = "SortColumnDescriptions";

        private object m_selectedDetails;
        private Columns m_sortableColumns;

        /// <summary>Image shown on the page's menu button.</summary>
        public abstract Brush Image { get; }

        /// <summary>Background of the page's menu button while the page is shown.</summary>
        public abstract Brush SelectedBackground { get; }

        public abstract string Subtitle { get; }

        public abstract string Title { get; }

        /// <summary>
        /// The item whose details the page shows, or null. An <see cref="IDetailsActivable"/> is told
        /// when it is shown and when another one takes its place.
        /// </summary>
        public object SelectedDetails
        {
            get => m_selectedDetails;
            set
            {
                var oldValue = m_selectedDetails;
                if (!this.SetPropertyValueWithPropertyEvents(value, ref m_selectedDetails))
                {
                    return;
                }

                (oldValue as IDetailsActivable)?.OnDetailsDeactivated();
                (value as IDetailsActivable)?.OnDetailsActivated();

                OnSelectedDetailsChanged();
            }
        }

        protected virtual void OnSelectedDetailsChanged()
        {
        }

        /// <summary>Called by the health shell's view when it enters the visual tree.</summary>
        public virtual void OnLoadView()
        {
        }

        /// <summary>Called by the health shell's view when it leaves the visual tree.</summary>
        public virtual void OnUnLoadView()
        {
        }

        /// <summary>
        /// The sort of the page's grid, first column first; null until the page's view hands over its
        /// columns (<see cref="InitializeSortColumn"/>) or a saved sort is restored.
        /// </summary>
        public ObservableCollection<SortColumnDescription> SortColumnDescriptions { get; private set; }

        /// <summary>
        /// Takes the columns of the page's grid that can be sorted on; a sort kept from before (restored
        /// with the system, or set by an earlier view) stays, except on columns the grid does not have.
        /// </summary>
        public void InitializeSortColumn(Columns columns)
        {
            m_sortableColumns = columns;
            if (SortColumnDescriptions == null)
            {
                SortColumnDescriptions = new ObservableCollection<SortColumnDescription>();
            }

            foreach (var description in SortColumnDescriptions.Where(d => columns[d.ColumnName] == null).ToList())
            {
                SortColumnDescriptions.Remove(description);
            }

            OnSortChanged();
        }

        /// <summary>
        /// Sorts on the column whose header key (the column's <see cref="DinamicTextBlock"/> secondary
        /// text) is given: ascending on the first click, then the other way on each further click of the
        /// same column. A key of no sortable column is ignored.
        /// </summary>
        public void SortColumn(string columnKey)
        {
            var column = m_sortableColumns?.FirstOrDefault(c => DinamicTextBlock.GetSecondaryText(c) == columnKey);
            if (column == null)
            {
                return;
            }

            var current = SortColumnDescriptions.FirstOrDefault(d => d.ColumnName == column.MappingName);
            var direction = current != null && current.SortDirection == ListSortDirection.Ascending
                ? ListSortDirection.Descending
                : ListSortDirection.Ascending;

            SortColumnDescriptions.Clear();
            SortColumnDescriptions.Add(new SortColumnDescription { ColumnName = column.MappingName, SortDirection = direction });
            NotifyOfPropertyChange(nameof(SortColumnDescriptions));

            OnSortChanged();
        }

        /// <summary>Called when the sort of the page's grid has been set.</summary>
        protected virtual void OnSortChanged()
        {
        }

        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            var status = new BaseStatus { Id = GetType().Name };
            if (SortColumnDescriptions != null)
            {
                status.Registry[SORT_COLUMNS_REGISTRY_KEY] = SortColumnDescriptions
                    .Select(d => SerializableSortColumnDescriptions.GetSerializable(d).GetStatus(operation))
                    .ToList();
            }

            return status;
        }

        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            if (!(status?.Registry.TryGetValue(SORT_COLUMNS_REGISTRY_KEY, out var value) == true && value is IEnumerable<BaseStatus> saved))
            {
                return;
            }

            SortColumnDescriptions = new ObservableCollection<SortColumnDescription>(saved
                .Select(SerializableSortColumnDescriptions.GetSerializable)
                .Where(d => !string.IsNullOrEmpty(d.ColumnName))
                .Select(d => new SortColumnDescription { ColumnName = d.ColumnName, SortDirection = (ListSortDirection)d.SortDirection }));
            NotifyOfPropertyChange(nameof(SortColumnDescriptions));

            OnSortChanged();
        }
    }
}
