using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common
{
    /// <summary>
    /// Block of a device: a named container of components and child blocks under a parent
    /// container. Commands go to the root entity; state details come from the block itself, then
    /// from its parent blocks.
    /// </summary>
    public abstract class BlockBase : ComponentContainer, IBlock, IStatusAware, ISupportGlobalIndex
    {
        #region Fields

        private readonly string m_BlockId;
        private readonly string m_Name;
        private readonly string m_Description;
        private IComponentContainer m_Parent;
        private readonly List<IComponent> m_Components = new List<IComponent>();
        private readonly List<IBlock> m_Blocks = new List<IBlock>();
        private IRemoteableEntity m_SubscribedEntity;
        private bool m_IsInitialized;
        private int m_GlobalIndex;

        #endregion

        #region Constructors

        protected BlockBase(string blockId, IComponentContainer parent)
            : this(blockId, null, parent)
        {
        }

        protected BlockBase(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, string name = null, string description = null, int globalIndex = 0)
        {
            m_BlockId = blockId;
            m_Parent = parent;
            m_Name = name ?? blockId;
            m_Description = description;
            m_GlobalIndex = globalIndex;

            if (components != null)
            {
                foreach (var component in components)
                    AddComponent(component);
            }
        }

        #endregion

        #region Properties

        public string Id => m_BlockId;

        public string Name => m_Name;

        public virtual string Description => m_Description ?? String.Empty;

        public IComponentContainer Parent => m_Parent;

        public IReadOnlyList<IBlock> Blocks => m_Blocks;

        /// <summary>
        /// Position of this block among the blocks of its parent block; -1 when the parent is not a
        /// block or does not hold it (yet).
        /// </summary>
        public int Index => (m_Parent as BlockBase)?.m_Blocks.IndexOf(this) ?? -1;

        public IEntity RootEntity => m_Parent == null ? null : m_Parent as IEntity ?? (m_Parent as IHaveRootEntity)?.RootEntity ?? m_Parent.RootElement() as IEntity;

        public bool IsInitialized => m_IsInitialized;

        /// <summary>
        /// Key under which the block's texts are localized; null when the block sets none.
        /// </summary>
        public string LocalizationId { get; set; }

        public int GlobalIndex
        {
            get => m_GlobalIndex;
            set
            {
                var old = m_GlobalIndex;
                if (old == value)
                    return;
                m_GlobalIndex = value;
                OnPropertyChanged(nameof(GlobalIndex));
                OnPropertyChanged(nameof(GlobalIndexForUser));
                GlobalIndexChanged(old, value);
            }
        }

        public int GlobalIndexForUser => GlobalIndex + 1;

        #endregion

        #region Initialization

        /// <summary>
        /// Builds the block (InnerInitialize) once and follows the initialization of the root
        /// entity from then on.
        /// </summary>
        public void Initialize()
        {
            if (m_IsInitialized)
                return;

            BeforeInnerInitialize();
            InnerInitialize();
            m_IsInitialized = true;
            AfterInnerInitialize();

            m_SubscribedEntity = RootEntity as IRemoteableEntity;
            if (m_SubscribedEntity is RemoteableEntity remoteable)
            {
                remoteable.InitializationStarted += OnRootInitializationStarted;
                remoteable.InitializationSucceeded += OnRootInitializationSucceeded;
                remoteable.InitializationFailed += OnRootInitializationFailed;
            }
        }

        /// <summary>
        /// Creates the components and child blocks; child blocks added so far are initialized here.
        /// </summary>
        /// <summary>
        /// Runs once before InnerInitialize builds the block; nothing by default.
        /// </summary>
        protected virtual void BeforeInnerInitialize()
        {
        }

        protected virtual void InnerInitialize()
        {
            foreach (var block in m_Blocks.OfType<BlockBase>().ToList())
                block.Initialize();
        }

        /// <summary>
        /// Runs once InnerInitialize has built the block.
        /// </summary>
        protected virtual void AfterInnerInitialize()
        {
        }

        public virtual bool IsInitializing()
        {
            var entity = RootEntity as IRemoteableEntity;
            return entity != null && entity.IsInitializing;
        }

        public bool IsNotInitializing() => !IsInitializing();

        /// <summary>
        /// Whether the root entity's communication link is up; false for a block with no
        /// remoteable root.
        /// </summary>
        public bool IsLinkActive() => (RootEntity as IRemoteableEntity)?.IsLinkActive ?? false;

        /// <summary>
        /// The nearest ancestor of type T (optionally matching predicate), or default.
        /// </summary>
        protected T ParentOrDefault<T>(Predicate<T> predicate = null) where T : IComponentContainer
        {
            return IComponentContainerExtensions.ParentOrDefault(this, predicate);
        }

        private void OnRootInitializationStarted(object sender, InitializationStartedEventArgs args) => OnInitializationStarted(args);

        private void OnRootInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
        {
            OnInitializationSucceeding(args.Operation);
            OnInitializationSucceeded(args);
        }

        private void OnRootInitializationFailed(object sender, InitializationFailedEventArgs args) => OnInitializationFailed(args);

        public virtual void OnInitializationStarted(InitializationStartedEventArgs args)
        {
        }

        /// <summary>
        /// Runs when the root entity's initialization has answered, before OnInitializationSucceeded.
        /// </summary>
        public virtual void OnInitializationSucceeding(Operation operation)
        {
        }

        public virtual void OnInitializationSucceeded(InitializationSucceededEventArgs args)
        {
        }

        public virtual void OnInitializationFailed(InitializationFailedEventArgs args)
        {
        }

        protected virtual void GlobalIndexChanged(int oldValue, int newValue)
        {
        }

        #endregion

        #region Components and blocks

        public void AddComponent(IComponent component)
        {
            if (component == null || m_Components.Contains(component))
                return;
            m_Components.Add(component);
            OnPropertyChanged(nameof(Components));
        }

        public void RemoveComponent(IComponent component)
        {
            if (m_Components.Remove(component))
                OnPropertyChanged(nameof(Components));
        }

        /// <summary>
        /// Adds a child block; once this block is initialized, a block added later is initialized
        /// at once.
        /// </summary>
        public void AddBlock(IBlock block)
        {
            if (!CanAddBlock(block))
                return;
            m_Blocks.Add(block);
            if (m_IsInitialized && block is BlockBase blockBase)
                blockBase.Initialize();
            OnBlockAdded(block);
            OnPropertyChanged(nameof(Blocks));
        }

        protected virtual bool CanAddBlock(IBlock block) => block != null && !m_Blocks.Contains(block);

        /// <summary>
        /// Moves the block under another parent block.
        /// </summary>
        public virtual void SetParent(IBlock parent)
        {
            m_Parent = parent;
        }

        /// <summary>
        /// The child block whose Id, or the component whose Name, is the given path; null when none.
        /// </summary>
        public virtual object GetDefaultSubItem(string subItemPath, params object[] pp)
        {
            return (object)m_Blocks.OfType<BlockBase>().FirstOrDefault(b => b.Id == subItemPath)
                ?? m_Components.FirstOrDefault(c => c.Name == subItemPath);
        }

        /// <summary>
        /// Removes a child block; false when this block did not hold it.
        /// </summary>
        public bool RemoveBlock(IBlock block)
        {
            if (!m_Blocks.Remove(block))
                return false;
            OnBlockRemoved(block);
            OnPropertyChanged(nameof(Blocks));
            return true;
        }

        protected virtual void OnBlockAdded(IBlock block)
        {
        }

        protected virtual void OnBlockRemoved(IBlock block)
        {
        }

        #endregion

        #region State details

        public virtual IStateDetails<T> GetStateDetails<T>(Enum objectId)
        {
            // A block directly under a non-block container that gives details by id (an entity) asks it.
            return GetStateDetailsInternal<T>(objectId) ?? (m_Parent is BlockBase parentBlock
                ? parentBlock.GetStateDetails<T>(objectId)
                : (m_Parent as DalroVio.Audio.Common.Interfaces.IProvideEnumStateDetails)?.GetStateDetails<T>(objectId));
        }

        /// <summary>
        /// The details this block itself registers under objectId; none by default.
        /// </summary>
        protected virtual IStateDetails<T> GetStateDetailsInternal<T>(Enum objectId)
        {
            return null;
        }

        /// <summary>
        /// Asked up the parent blocks; the topmost block asks the model of the root entity.
        /// </summary>
        public virtual T GetStateDetails<T>(StateDescriptor descriptor) where T : IStateDetails
        {
            if (m_Parent is BlockBase parentBlock)
                return parentBlock.GetStateDetails<T>(descriptor);
            if (RootEntity?.Model is IComponentAwareEntityModel model)
                return model.GetStateDetails<T>(descriptor);
            throw new KeyNotFoundException($"No state details for '{descriptor?.Name}' in block '{GetContainerPath()}'");
        }

        public virtual bool TryGetStateDetails<T>(StateDescriptor descriptor, out T details) where T : IStateDetails
        {
            if (m_Parent is BlockBase parentBlock)
                return parentBlock.TryGetStateDetails(descriptor, out details);
            if (RootEntity?.Model is IComponentAwareEntityModel model)
                return model.TryGetStateDetails(descriptor, out details);
            details = default;
            return false;
        }

        #endregion

        #region Status

        /// <summary>
        /// Components CanSetStatusForComponent refuses are kept out of the registry before the
        /// base applies it, and put back after.
        /// </summary>
        public override void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.Undefined)
        {
            if (status?.Registry == null)
                return;

            var held = new Dictionary<string, object>();
            foreach (var component in m_Components.Where(c => c.Name != null && !CanSetStatusForComponent(c)))
            {
                if (status.Registry.TryGetValue(component.Name, out var value))
                {
                    held[component.Name] = value;
                    status.Registry.Remove(component.Name);
                }
            }

            base.SetStatus(status, operation);

            // The status of each child block is nested under the child's id (as written, or
            // lower-case): it is handed to the child.
            foreach (var child in ((IComponentContainer)this).Children.OfType<IBlock>().ToList())
            {
                if (child.Id == null || child is not IStatusAware aware)
                    continue;
                if ((status.Registry.TryGetValue(child.Id, out var nested) || status.Registry.TryGetValue(child.Id.ToLowerInvariant(), out nested))
                    && nested is BaseStatus childStatus)
                    aware.SetStatus(childStatus, operation);
            }

            foreach (var pair in held)
                status.Registry[pair.Key] = pair.Value;
        }

        protected virtual bool CanSetStatusForComponent(IComponent component) => true;

        #endregion

        #region Commands

        public string GetBlockPath() => GetContainerPath();

        public IBlock GetMainParentBlock()
        {
            IBlock result = this;
            var parent = m_Parent;
            while (parent != null)
            {
                if (parent is IBlock block)
                    result = block;
                parent = parent.Parent;
            }
            return result;
        }

        /// <summary>
        /// Sent through the root entity; dropped when the block has no remoteable root.
        /// </summary>
        public void InvokeCommand(Command command)
        {
            BlockOnInvokeCommandRequired(command);
        }

        public bool InvokeCommandSynchronous(Command command, out Operation operation, int timeout = 10000)
        {
            BlockOnInvokeCommandSynchronousRequired(command, out operation, timeout);
            return operation != null;
        }

        /// <summary>
        /// Sends a command of this block; by default through the root entity.
        /// </summary>
        public virtual void BlockOnInvokeCommandRequired(Command command)
        {
            (RootEntity as RemoteableEntity)?.InvokeCommand(command);
        }

        /// <summary>
        /// Sends a command of this block and waits for its operation (null when none came back); by
        /// default through the root entity.
        /// </summary>
        public virtual void BlockOnInvokeCommandSynchronousRequired(Command command, out Operation operation, int timeout = 10000)
        {
            if (RootEntity is RemoteableEntity entity)
            {
                entity.InvokeCommandSynchronous(command, out operation, timeout);
                return;
            }
            operation = null;
        }

        #endregion

        #region ComponentContainer

        protected override string GetContainerName() => m_BlockId;

        protected override IComponentContainer GetParent() => m_Parent;

        protected override IEnumerable<IComponentContainer> GetChildren() => m_Blocks;

        protected override IEnumerable<IComponent> GetComponents() => m_Components;

        protected override string GetContainerDescription() => Description;

        protected override void DisposeReferences()
        {
            if (m_SubscribedEntity is RemoteableEntity remoteable)
            {
                remoteable.InitializationStarted -= OnRootInitializationStarted;
                remoteable.InitializationSucceeded -= OnRootInitializationSucceeded;
                remoteable.InitializationFailed -= OnRootInitializationFailed;
            }
            m_SubscribedEntity = null;
            base.DisposeReferences();
        }

        #endregion
    }
}
