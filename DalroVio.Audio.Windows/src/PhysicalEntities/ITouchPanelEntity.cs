/*
 * Declares the contract for a touch panel entity. It tracks a TouchPanelStatus, controls zones and
 * sub-zones, hosts views, produces commands and provides a communication address and server port,
 * alongside the common entity interfaces. Its settings are components: editable booleans named for
 * level, source, mute, scenes and power, a passcode string with its own active flag, an unsigned
 * screen lock timer and a remoteable logo.
 */
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Windows.PhysicalEntities;
using TouchPanelLogo = DalroVio.Audio.Common.PhysicalEntities.TouchPanelLogo;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Events.Interfaces;
using DalroVio.Interfaces;
using System.ComponentModel;

namespace DalroVio.Audio.Windows.PhysicalEntities
{
    public interface ITouchPanelEntity :
        IInstSysStatusAware<TouchPanelStatus>,
        ICanControlZones,
        IRemoteableEntity,
        IEntity,
        INotifyPropertyChanged,
        IProvideUniqueId,
        ISupportReset,
        IComponentContainer,
        IStatusAware,
        IViewModelable,
        IProvideViewModelGroupId,
        IProvideName,
        ISupportEventDrivenCondition,
        IProvideEventSourceType,
        ICommandProducer,
        IProvideCommunicationAddress,
        IViewsHost,
        DalroVio.Entities.Interfaces.ICanBePreferred,
        IProvidePhysicalEntityId,
        IProvideInstSysServerPort, ICanControlSubZones
    {
        /// <summary>
        /// The panel's name, as both IEntity and IProvideName give it.
        /// </summary>
        new string Name { get; set; }

        #region Components

        IEditableComponent<bool> Level { get; }
        IEditableComponent<bool> Source { get; }
        IEditableComponent<bool> Mute { get; }
        IEditableComponent<bool> Scenes { get; }
        IEditableComponent<bool> Power { get; }
        /// <summary>
        /// The passcode text and IsPasscodeActive are separate components, so either can be edited
        /// without touching the other.
        /// </summary>
        IEditableComponent<string> Passcode { get; }
        IEditableComponent<bool> IsPasscodeActive { get; }
        /// <summary>
        /// Unsigned, so the timer can never hold a negative value.
        /// </summary>
        IEditableComponent<uint> ScreenLockTimer { get; }
        /// <summary>
        /// Logo is the only component here typed as remoteable rather than editable.
        /// </summary>
        IRemoteableComponent<TouchPanelLogo> Logo { get; }
        #endregion

        #region Commands

        void Reset();
        #endregion
    }

}
