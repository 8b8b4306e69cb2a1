/*
 * A block holding one selectable signal source, the Priority component, which it builds at
 * initialization. It saves that source to status as its id string and restores it by looking the
 * id up among the parent backup strategy's sources. Selecting a source sends a SetIntValue command
 * with the source's AbsoluteId on the block's ".Priority" path. Changes to the component's state
 * properties are raised again as a single Priority change, and that handler is detached on
 * dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
    public class SourcePriorityBlock : BlockBase
    {
        #region Static Constructor

        /// <summary>
        /// Shared by every instance; an entry here takes precedence over the base lookup for the
        /// same enum id.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_StateDetailsRegister;

        static SourcePriorityBlock()
        {
            m_StateDetailsRegister = new Dictionary<Enum, IStateDetails>();
        }

        #endregion

        #region Private Methods

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            // A hit returns the entry cast with as, so a registered entry of another generic type
            // yields null instead of falling back to the base lookup.
            if (m_StateDetailsRegister.ContainsKey(objectId))
                return m_StateDetailsRegister[objectId] as IStateDetails<T>;
            return base.GetStateDetailsInternal<T>(objectId);
        }

        #endregion

        #region Public Methods

        #region StateDetails Properties

        public enum StateDetailsEnum
        {
            Source
        }

        public SourcePriority Priority { get; set; }

        #endregion

        #endregion

        #region Constructor

        public SourcePriorityBlock(string blockId, IEnumerable<IComponent> components, IComponentContainer parent)
            : base(blockId, components, parent)
        {
        }

        #endregion

        #region IBlock Implementation

        /// <summary>
        /// Priority exists only once this has run; before that it is null, which DisposeComponents
        /// allows for.
        /// </summary>
        protected override void InnerInitialize()
        {
            base.InnerInitialize();

            var sourcesSd = GetStateDetails<ISignalSource>(StateDetailsEnum.Source);
            Priority = new SourcePriority(this, sourcesSd
                , x =>
                {
                    // Clearing the selection sends no command.
                    if (x != null)
                        InvokeCommand(new Commands.SetIntValue(x.AbsoluteId, GetBlockPath() + ".Priority"));
                }, IsNotInitializing);
            Priority.PropertyChanged += OnPriorityPropertyChanged;

            AddComponent(Priority);
        }

        private void OnPriorityPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any of these four state properties maps to one Priority notification; other property
            // names are ignored.
            if (e.PropertyName == "EditableState" || e.PropertyName == "RemoteState" || e.PropertyName == "RawEditableState" || e.PropertyName == "RawRemoteState")
                OnPropertyChanged("Priority");
        }

        public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.Undefined)
        {
            var status = base.GetStatus(operation);

            // Saved under the lowercased name, e.g. "sourcepriority", as the id string when a
            // source is selected.
            if (Priority.EditableState != null)
                status.Registry[Priority.Name.ToLower()] = Priority.EditableState.AbsoluteId.ToString();

            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            // Kept so the caller's registry holds the id again after the base call. A status
            // saved with no source selected has no id and, like an unknown id, applies nothing.
            if (!status.Registry.TryGetValue(Priority.Name.ToLower(), out var savedPriority))
                return;
            // Throws InvalidCastException if the parent does not implement IBackupStrategy.
            var bckStrat = (IBackupStrategy)Parent;

            // Ids are compared as strings, and the first source whose id matches is chosen.
            var source = bckStrat.Sources.FirstOrDefault(x => x.AbsoluteId.ToString() == status.Registry[Priority.Name.ToLower()].ToString());
            if (source != null)
            {
                // The base call receives the source object itself under the same key, not its id
                // string.
                status.Registry[Priority.Name.ToLower()] = source;
                base.SetStatus(status, operation);
            }

            status.Registry[Priority.Name.ToLower()] = savedPriority;

        }

        protected override void DisposeComponents()
        {
            // Priority is null when InnerInitialize never ran; unsubscribing removes the
            // component's reference to this block's handler before the base call.
            if (Priority != null)
                Priority.PropertyChanged -= OnPriorityPropertyChanged;
            base.DisposeComponents();
        }

        #endregion
        
    }
}
