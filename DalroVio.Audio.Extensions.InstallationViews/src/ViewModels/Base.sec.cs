/*
 * Generic base for sections that conduct a collection with one active item, typing Parent as
 * InstallationViews and Items as a BindableCollection. ChangeActiveItem wraps the base switch and
 * raises OnActiveItemChanged only when the active item really differs. Reset empties the list and
 * clears the active item.
 */
using Caliburn.Micro;
using DalroVio.Audio.Extensions.InstallationViews.Interfaces;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Audio.Extensions.InstallationViews.Views.AppViews;
using DalroVio.MVVM.Windows;
using DalroVio.PackageManager;
using DalroVio.WebSDK.PackageManager;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class BaseInstalViewsSectionConductor<T> : LocalizableConductor<T>.Collection.OneActive, IInstallationViewsSection
    {
        public new InstallationViews Parent
        {
            // Throws InvalidCastException if the base parent is anything other than an
            // InstallationViews.
            get => (InstallationViews)base.Parent;
            set => base.Parent = value;
        }
        public new BindableCollection<T> Items => base.Items;

        public BaseInstalViewsSectionConductor(InstallationViews parent)
        {
            this.Parent = parent;
        }

        /// <summary>
        /// Raises OnActiveItemChanged after the active item has changed to another one.
        /// </summary>
        protected override void ChangeActiveItem(T newItem, bool closePrevious)
        {
            // Captured before the base call, because that call replaces ActiveItem.
            var oldItem = this.ActiveItem;
            base.ChangeActiveItem(newItem, closePrevious);
            // The static Equals accepts null on either side, and re-activating the current item
            // raises nothing.
            if (!Equals(oldItem, this.ActiveItem))
                this.OnActiveItemChanged(oldItem, this.ActiveItem);
        }

        /// <summary>
        /// Called once the active item has changed; sections follow it in the properties editor.
        /// </summary>
        protected virtual void OnActiveItemChanged(T oldActive, T newActive)
        {
        }

        public virtual void Reset()
        {
            this.Items.Clear();
            this.ActiveItem = default(T);
        }
    }
}
