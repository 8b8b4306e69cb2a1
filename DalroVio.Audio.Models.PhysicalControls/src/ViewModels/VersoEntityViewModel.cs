/*
 * Presents one VersoEntity as three cards (general, network configuration and power supplies) plus
 * busy, initializing and realigning flags copied from the entity. The constructor creates the
 * cards. When a model is assigned, each card receives the same root entity, and the flags are
 * copied and then kept in step through the entity's PropertyChanged event. EditNetworkSettings and
 * CloseNetworkSettings open and close the network card.
 */
using System.ComponentModel;
using Caliburn.Micro;
using DalroVio.Entities;
using DalroVio.MVVM.Windows;
using DalroVio.Audio.Common;

namespace DalroVio.Audio.Models.PhysicalControls.ViewModels
{
    public class VersoEntityViewModel : BaseEntityViewModel<VersoEntity>, IHaveRootEntity<VersoEntity>
    {
        private bool m_isBusy;
        private bool m_isInitializing;
        private bool m_isRealigning;
        private bool m_networkCardExpand;

        /// <summary>
        /// The explicit IEntity view of RootEntity, which is simply the assigned model.
        /// </summary>
        IEntity IHaveRootEntity.RootEntity
        {
            get { return RootEntity; }
        }

        public VersoEntity RootEntity
        {
            get { return Model; }
        }

        public VersoGeneralViewModel GeneralCard { get; }

        public bool IsBusy
        {
            get { return m_isBusy; }
            set
            {
                if (m_isBusy == value)
                {
                    return;
                }

                m_isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
            }
        }

        public bool IsInitializing
        {
            get { return m_isInitializing; }
            set
            {
                if (m_isInitializing == value)
                {
                    return;
                }

                m_isInitializing = value;
                NotifyOfPropertyChange(() => IsInitializing);
            }
        }

        public bool IsNetworkCardExpanded
        {
            get
            {
                return m_networkCardExpand;
            }
            set
            {
                if (value == m_networkCardExpand)
                {
                    return;
                }
                m_networkCardExpand = value;
                NotifyOfPropertyChange(nameof(IsNetworkCardExpanded));
            }
        }

        public bool IsRealigning
        {
            get { return m_isRealigning; }
            set
            {
                if (m_isRealigning == value)
                {
                    return;
                }

                m_isRealigning = value;
                NotifyOfPropertyChange(() => IsRealigning);
            }
        }

        public VersoNetworkConfigViewModel NetworkConfig { get; }

        public VersoPowerSuppliesViewModel PowerSupplies { get; }

        public VersoEntityViewModel()
        {
            GeneralCard = new VersoGeneralViewModel();
            NetworkConfig = new VersoNetworkConfigViewModel();
            PowerSupplies = new VersoPowerSuppliesViewModel();
            // The fields already start false, so these setters return early and raise no
            // notifications.
            IsNetworkCardExpanded = false;
            IsBusy = false;
            IsInitializing = false;
            IsRealigning = false;
        }

        /// <summary>
        /// Requires a non-null model, because RootEntity is dereferenced without a check. The cards
        /// are assigned before the subscription, and the flags are copied directly so they are
        /// correct before any change event arrives.
        /// </summary>
        protected override void OnModelAssigned()
        {
            GeneralCard.Model = RootEntity;
            NetworkConfig.Model = RootEntity;
            PowerSupplies.Model = RootEntity;

            IsBusy = RootEntity.IsBusy;
            IsInitializing = RootEntity.IsInitializing;
            IsRealigning = RootEntity.IsRealigning;

            RootEntity.PropertyChanged += RootEntityOnPropertyChanged;

            base.OnModelAssigned();
        }

        /// <summary>
        /// Copies all three flags on any property change, whatever its name. The setters' equality
        /// checks stop unchanged flags from raising notifications.
        /// </summary>
        private void RootEntityOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            IsBusy = RootEntity.IsBusy;
            IsInitializing = RootEntity.IsInitializing;
            IsRealigning = RootEntity.IsRealigning;
        }

        public void CloseNetworkSettings()
        {
            IsNetworkCardExpanded = false;
        }

        public void EditNetworkSettings()
        {
            // The model's network settings are refreshed before the card is expanded.
            Model.Network.RefreshNetworkSettings();
            IsNetworkCardExpanded = true;
        }

    }
}
