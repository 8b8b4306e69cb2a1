using System.Windows.Media;
using Caliburn.Micro;
using DalroVio.Audio.Extensions.HealthPlus.Interfaces;
using DalroVio.Entities;
using DalroVio.MVVM.Windows.Extensions;

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels
{
    /// <summary>
    /// Base of the pages of the health shell (the HealthPlus view model's menu items): the menu shows
    /// each page's title, subtitle and image, and the page's status is saved with the system.
    /// </summary>
    public abstract class HealthPlusModel : Screen, IStatusAware
    {
        private object m_selectedDetails;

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

        public virtual BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            return new BaseStatus { Id = GetType().Name };
        }

        public virtual void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
        }
    }
}
