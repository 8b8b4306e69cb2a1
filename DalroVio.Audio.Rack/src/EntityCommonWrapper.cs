/*
 * Wraps one RemoteableEntity for rack display. The constructor checks an access right once, then
 * copies out optional remote components chosen by the interfaces the entity implements, and builds
 * one EntityModuleWrapper per rackable module. Afterwards, only LinkState, GlobalAlarm and
 * GlobalAlarmDescription changes on the entity are passed on to listeners. Disposal unhooks the
 * entity handler and disposes the modules. A nested comparer orders wrappers by RackPosition so
 * lists can insert them in sorted order.
 */
using DalroVio.Collections.ObjectModel;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;
using DalroVio.Security;
using DalroVio.BaseImplementations;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace DalroVio.Audio.Rack
{
    public class EntityCommonWrapper : DisposablePropertyChangedBase
    {
        private bool m_MayModifyStatus = true;
        /// <summary>
        /// The private setter raises a change only when the stored value actually changes.
        /// </summary>
        public bool MayModifyStatus
        {
            get
            {
                return m_MayModifyStatus;
            }
            private set
            {
                bool m_lastValue = m_MayModifyStatus;
                m_MayModifyStatus = value;
                if (m_lastValue != m_MayModifyStatus)
                {
                    OnPropertyChanged(nameof(MayModifyStatus));
                }

            }
        }
        public SimpleObservableCollection<EntityChannelWrapper> Channels { get; private set; }
        public SimpleObservableCollection<EntityModuleWrapper> Modules { get; private set; }

        public RemoteableEntity Entity { get; private set; }
        public IRemoteComponent<bool> OnOff { get; private set; }
        public IRemoteComponent CurrentPresetName { get; private set; }
        public IRemoteComponent<bool> CurrentPresetModified { get; private set; }

        public bool CanMains { get; private set; }
        public IRemoteComponent<bool> MainsPresence { get; private set; }
        public IRemoteComponent<double> MainsVoltage { get; private set; }
        public IRemoteComponent<double> MainsCurrent { get; private set; }

        /// <summary>
        /// These getters read the entity on every call, so their values follow the entity and the
        /// forwarded notifications.
        /// </summary>
        public AlarmSeverity GlobalAlarm { get { return Entity.GlobalAlarm; } }
        public string GlobalAlarmDescription { get { return Entity.GlobalAlarmDescription; } }
        public IRemoteableComponent<string> Name { get { return Entity.RemoteableName; } }
        public string Model { get { return Entity.Model.Name; } }
        /// <summary>
        /// A null identifier or serial is shown as an empty string.
        /// </summary>
        public string CommunicationId { get { return Entity.CommunicationId ?? string.Empty; } }
        public string Serial { get { return Entity.Serial ?? string.Empty; } }
        /// <summary>
        /// Entities that are not IRackableEntity report position 0, so they sort ahead of any
        /// positive rack position.
        /// </summary>
        public Int32 RackPosition { get { return (Entity is IRackableEntity) ? ((IRackableEntity)Entity).RackPosition : 0; } }
        public LinkState LinkState { get { return Entity.LinkState; } }

        /// <summary>
        /// The access check uses the entity's serial in its key and is evaluated once;
        /// MayModifyStatus is not refreshed later. The collections are created before WrapEntity
        /// because WrapEntity adds to Modules.
        /// </summary>
        internal EntityCommonWrapper(RemoteableEntity entity)
        {
            MayModifyStatus = AccessManager.Instance.Check("ARMONIA.DEVICES." + entity.Serial, 2, "");

            Entity = entity;

            Channels = new SimpleObservableCollection<EntityChannelWrapper>();
            Modules = new SimpleObservableCollection<EntityModuleWrapper>();

            WrapEntity();
        }

        private void WrapEntity()
        {
            // Subscribes before raising the three notifications, so later entity changes reach
            // OnEntityPropertyChanged.
            Entity.PropertyChanged += OnEntityPropertyChanged;

            OnPropertyChanged(nameof(LinkState));
            OnPropertyChanged(nameof(GlobalAlarm));
            OnPropertyChanged(nameof(GlobalAlarmDescription));

            // Every optional component is read only when the entity is an IComponentContainer;
            // otherwise they stay null and CanMains stays false.
            var localCopy = Entity as IComponentContainer;
            if (localCopy != null)
            {
                //Onoff
                var localOnOff = localCopy as ISupportStandby;
                if (localOnOff != null)
                {
                    OnOff = localOnOff.StandbyStatus;
                    OnPropertyChanged("OnOff");
                }

                if (localCopy is IProvideMainsPresence)
                {
                    MainsPresence = (localCopy as IProvideMainsPresence).MainsPresence;
                    CanMains = (localCopy as IProvideMainsPresence).CanMains;

                    OnPropertyChanged("MainsPresence");
                    OnPropertyChanged("CanMains");
                }

                if (localCopy is IProvideMains)
                {
                    MainsVoltage = (localCopy as IProvideMains).MainsVoltage;
                    MainsCurrent = (localCopy as IProvideMains).MainsCurrent;
                }

                if (localCopy is IProvideCurrentPresetInfo)
                    CurrentPresetName = (localCopy as IProvideCurrentPresetInfo).CurrentPresetName;

                if (localCopy is ISupportPresetModified)
                    CurrentPresetModified = (localCopy as ISupportPresetModified).PresetModified;

                // Children that implement IRackableModule each become a module wrapper with the
                // entity as parent. If there are none but the entity itself is IRackableModule, it
                // is wrapped as its own module; otherwise Modules stays empty. For example, an
                // entity with two rackable module children yields two wrappers.
                var list = localCopy.FindChildren<IComponentContainer>(x => x is IRackableModule).ToList();
                if (list.Any())
                {
                    foreach (var module in list)
                        Modules.Add(new EntityModuleWrapper(localCopy, module));
                }
                //the module itself is rackable
                else if (localCopy is IRackableModule)
                    Modules.Add(new EntityModuleWrapper(localCopy, localCopy));
            }
        }

        /// <summary>
        /// Re-raises the entity's own property name, which matches this wrapper's property of the
        /// same name.
        /// </summary>
        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LinkState") ||
                e.PropertyName.Equals("GlobalAlarm") ||
                e.PropertyName.Equals("GlobalAlarmDescription"))
            {

                OnPropertyChanged(e.PropertyName);
            }
        }

        #region Mod changed event
        /// <summary>
        /// Looks for child containers whose name contains "module" in any letter case, and
        /// subscribes to them with remove-then-add so each has only one handler.
        /// </summary>
        private void HookChildrenChangeEvent(IComponentContainer container)
        {
            if (container is RemoteableEntity)
            {
                foreach (var currentChild in container.FindChildren<IDynamicComponentContainer>(x => x.ContainerName.ToLower().Contains("module")))
                {
                    currentChild.ChildrenChanged -= OnChildrenChanged;
                    currentChild.ChildrenChanged += OnChildrenChanged;
                }
            }
        }

        public void UnHookChildrenChangeEvent(IComponentContainer container)
        {
            if (container is RemoteableEntity)
            {
                foreach (var currentChild in container.FindChildren<IDynamicComponentContainer>(x => x.ContainerName.ToLower().Contains("module")))
                {
                    currentChild.ChildrenChanged -= OnChildrenChanged;
                }
            }
        }

        private void OnChildrenChanged(object sender, ChildrenCollectionChangedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Unhooks the entity first, so no forwarded notification arrives while the modules are
        /// being disposed and cleared.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            if (Entity != null)
            {
                Entity.PropertyChanged -= OnEntityPropertyChanged;
            }

            foreach (var item in Modules)
                item.Dispose();

            Modules.IsNotifying = false;
            Modules.Clear();
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Non-generic comparer, used by AddSorted. Both arguments are cast directly, so anything
        /// that is not an EntityCommonWrapper throws InvalidCastException. Positions 3 and 1
        /// compare positive, placing 1 first; equal positions compare as 0.
        /// </summary>
        public class EntityCommonWrapperRackPositionComparer : IComparer
        {
            private static readonly EntityCommonWrapperRackPositionComparer m_Singleton = new EntityCommonWrapperRackPositionComparer();

            public static EntityCommonWrapperRackPositionComparer Instance
            {
                get { return m_Singleton; }
            }

            public int Compare(Object x, Object y)
            {
                var wrapper1 = (EntityCommonWrapper)x;
                var wrapper2 = (EntityCommonWrapper)y;

                return wrapper1.RackPosition.CompareTo(wrapper2.RackPosition);
            }
        }
    }
}
