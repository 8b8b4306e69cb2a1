/*
 * Keeps a list of AppView items with one active item, and passes the active one to
 * Parent.EditItemsProperties whenever the section activates or the active item changes. Add,
 * Duplicate and Remove edit the list and choose the next active item. Reset disposes every item
 * before the base reset, and ToJson maps each item through AppView.ToJson.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Extensions.InstallationViews.Localization;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.AppViews;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls;
using DalroVio.Globalization;
using DalroVio.MVVM.Windows;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels
{
    public class AppViews : BaseViewsSection<AppView>
    {
        #region Constructor
        /// <summary>
        /// Create *AppViews* using <paramref name="parent"/>
        /// </summary>
        public AppViews(InstallationViews parent)
            : base(parent)
        {
            this.SetDisplayName(LocalizationManager.GetResource<string>(TextKeysInstallationViews.App));
        }
        #endregion

        protected override void OnActivate()
        {
            base.OnActivate();
            // With an empty list, ActiveItem stays null and EditItemsProperties receives an array
            // holding a single null.
            if (this.ActiveItem == null)
                this.ActiveItem = this.Items.FirstOrDefault();
            Parent.EditItemsProperties(new object[] { this.ActiveItem });
        }
        protected override void OnActiveItemChanged(AppView oldActive, AppView newActive)
        {
            base.OnActiveItemChanged(oldActive, newActive);
            Parent.EditItemsProperties(new object[] { this.ActiveItem });
        }
        #region BaseViewsSection

        #region Methods

        public void Add()
        {
            AppView appView = new AppView(this);
            this.Add(appView);
        }

        public void Add(AppView newAppView)
        {
            this.Items.Add(newAppView);
            this.ActivateItem(newAppView);
        }

        public void Duplicate(AppView toDuplicate)
        {
            AppView appView = new AppView(this);
            appView.CloneSettings(toDuplicate);
            this.Add(appView);
        }

        public void Remove(AppView toRemove)
        {
            // The index has to be read before the removal, because IndexOf gives -1 for an item no
            // longer in the list; -1 here also marks that the removed item was not the active one.
            int num = this.ActiveItem == toRemove ? this.Items.IndexOf(toRemove) : -1;
            this.Items.Remove(toRemove);
            if (this.ActiveItem == toRemove)
            {
                this.DeactivateItem(toRemove, false);
                if (this.Items.Count == 0)
                    this.ActiveItem = null;
            }
            // Every removed item is disposed, whether it was active or not.
            toRemove.Dispose();
            if (num == -1 || this.Items.Count == 0)
                return;
            // Walks down from the old index to the nearest position that still exists. For
            // example, removing the active item at index 2 of three leaves two items, so index 2
            // fails and index 1 becomes active. Removing index 1 of three activates the item that
            // moved into index 1.
            for (int index = num; index >= 0; --index)
            {
                if (this.Items.Count > index)
                {
                    this.ActivateItem(this.Items[index]);
                    break;
                }
            }
        }

        public override void Reset()
        {
            foreach (AppView appView in this.Items)
                appView.Dispose();
            base.Reset();
        }
        #endregion
        #endregion
        public static AppViewsJson ToJson(AppViews obj) => new AppViewsJson() { AppViews = obj.Items.Select(AppView.ToJson).ToList() };
    }
}
