/*
 * Builds the list of settings cards for a Flexa system-info tab and tracks which card is being
 * edited. When a model is assigned, the card list is rebuilt. General and network cards are always
 * added. Dante, AES67, audio-file and GPIO cards are added only when the inner model implements
 * the matching capability interfaces. Tab activation and deactivation pass down to cards that
 * implement the nested awareness interfaces and to the edited item. EditSettings swaps the edited
 * item through the property setter.
 */
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Common.Windows.ViewModels;
using static DalroVio.Audio.Common.Windows.ViewModels.BaseViewModel;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.Globalization.Extensions;
using DalroVio.Images;
using DalroVio.MVVM.Interfaces;
using DalroVio.Network.Extensions;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Common.Flexa;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class SystemInfoViewModel : EntityViewModelBase, IFlexaTabViewModel
    {
        #region Public Properties

        public string Description
        {
            // The tab caption is the localized Options text.
            get { return LocalizationManager.GetResource<string>(AudioCommonTextKeys.Options); }
        }

        public bool IsInAlarm
        {
            // This tab never reports an alarm state.
            get { return false; }
        }

        private IItem m_editingItem;
        public IItem EditingItem
        {
            get
            {
                return m_editingItem;
            }
            private set
            {
                // Assigning the same item again returns early, so it is not deactivated and
                // reactivated and no change notification fires.
                if(m_editingItem == value)
                    return;
                (m_editingItem as IDeactivate)?.Deactivate(false);
                // The old item is deactivated with close false before the field changes, and the
                // new one is activated afterwards. Each step is skipped when the item is null or
                // lacks the Caliburn interface.
                m_editingItem = value;
                (m_editingItem as IActivate)?.Activate();
                NotifyOfPropertyChange(()=>EditingItem);
            }
        }

        #endregion

        #region Constructor

        public SystemInfoViewModel()
        {
        }

        #endregion



        #region Private Methods

        private void CreateItems()
        {
            // Clearing first keeps cards from being duplicated when a model is assigned again.
            this.ClearItems();
            var flexa = Model;
            // Capability checks use this inner model, while every card receives the outer flexa
            // model.
            var flexaBasedModel = Model.Model;

            //General
            AddItem(new Item<SystemInfoGeneralViewModel>() { Description = AudioCommonTextKeys.General.GetString(), Model = flexa });
            AddItem(new Item<SystemInfoNetworkConfigViewModel>() { Description = LocalizationManager.GetResource<string>(TextKeysFlexa.Network), Model = flexa, Image = ImagesLibrary.NetworkIcon });

            // Either Dante interface is enough to add the card.
            if (flexaBasedModel is ISupportDanteSettings || flexaBasedModel is ISupportDanteRoute)
            {
                AddItem(new Item<SystemInfoDanteSettingsViewModel>() { Description = LocalizationManager.GetResource<string>(TextKeysFlexa.DanteSettings), Image = ImagesLibrary.BRUSH_Dante, Model = flexa });
            }

            if (flexaBasedModel is ISupportAES67Settings||flexaBasedModel is ISupportAes67Route)
            {
                // This card uses the same view model type as the Dante card and differs only in
                // description and image, so a model with both capabilities gets two such cards.
                AddItem(new Item<SystemInfoDanteSettingsViewModel>() { Description = LocalizationManager.GetResource<string>(TextKeysFlexa.AES67Settings), Image = ImagesLibrary.Aes67, Model = flexa });
            }

            if (flexaBasedModel is ISupportAudioFileManagement)
            {
                AddItem(new Item<SystemInfoAudioFileViewModel>() { Description = LocalizationManager.GetResource<string>(TextKeysFlexa.GUIManagement), Image = ImagesLibrary.Folder, Model = flexa });
            }

            if (flexaBasedModel is ISupportAdvancedGpi)
            {
                AddItem(new Item<SystemInfoGPXViewModel>() { Description = LocalizationManager.GetResource<string>(TextKeysFlexa.GPIO_Pins), Image = ImagesLibrary.GPIO_Pins, Model = flexa });
            }
            // Raised once, after all cards are added.
            NotifyOfPropertyChange("Items");

        }
        #endregion

        public interface ICardActivationAware
        {
            void OnCardActivated();
        }

        public interface ICardDeactivationAware
        {
            void OnCardDeactivated();
        }

        protected override void OnActivate()
        {
            // Base activation runs first, then the cards are notified, then the edited item is
            // reactivated. Items whose ViewModel lacks the interface are skipped.
            base.OnActivate();

            // Notify the cards' activation
            foreach (var card in Items.OfType<IItem>().Select(x => x.ViewModel).OfType<ICardActivationAware>())
            {
                card.OnCardActivated();
            }

            (EditingItem as IActivate)?.Activate();

        }

        protected override void OnDeactivate(bool close)
        {

            (EditingItem as IDeactivate)?.Deactivate(close);

            // Notify the cards' deactivation
            foreach (var card in Items.OfType<IItem>().Select(x => x.ViewModel).OfType<ICardDeactivationAware>())
            {
                card.OnCardDeactivated();
            }

            // Base deactivation runs last, which reverses the order used in OnActivate.
            base.OnDeactivate(close);
        }

 

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // The cards depend on the model's capabilities, so they are rebuilt on every
            // assignment.
            this.CreateItems();
        }

        public void EditSettings(IItem item)
        {

            // Passing null deactivates the current item and leaves nothing being edited.
            EditingItem = item;
        }
    }
}
