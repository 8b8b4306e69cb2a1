/*
 * Keeps an entity's editable component states aligned with the states reported remotely, across
 * link up, initialization, realign and link down. On initialization it compares editable and
 * remote values and collects mismatches as entries. If there are mismatches, it reports them and
 * leaves the event wiring to a realign or a later ForceSynchronization. Otherwise it reports
 * success and hooks each component's Desynchronized event so local edits are requested out.
 * Whether remote changes are copied into editable state through PropertyChanged depends on
 * SynchronizeEditableFromRemote, which OnLinkUp seeds from IgnoreNextDesynchronization and
 * initialization sets to false. Dynamic child containers are tracked so handlers follow components
 * that are added or removed at runtime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using DalroVio.Collections.Threading;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Security;

namespace DalroVio.Entities
{
    public abstract class SynchronizableEntity : RemoteableEntity
    {
        /// <summary>
        /// Set when the initialization check left mismatches; together with m_realigned it decides
        /// in ReportInitializationEnded whether success is reported at once.
        /// </summary>
        private bool m_desynchronized;
        private bool m_realigned;
        /// <summary>
        /// Mismatches collected during one initialization check; cleared when initialization
        /// starts, when the link goes down, and right after being handed to ReportDesynchronized.
        /// </summary>
        private readonly ThreadSafeList<DesynchronizationEntry> m_desynchronizationEntries;
        private SilentRealignMode m_SilentRealignMode;
        /// <summary>
        /// Holds every remoteable component outside an IStatusAgnostic container found at the last
        /// successful initialization, not only mismatched ones; AttachEvents and
        /// ForceSynchronization work on this snapshot.
        /// </summary>
        private IList<IRemoteableComponent>? m_DesynchronizedComponents;
        /// <summary>
        /// Operation from the last ReportInitializationEnded, kept so ForceSynchronization can
        /// report success afterwards.
        /// </summary>
        private Operation? m_Operation;
        /// <summary>
        /// Stays 0 until the first OnLinkUp; the Interlocked swap there makes the nested container
        /// subscription run once even if link-up calls overlap.
        /// </summary>
        private int m_IsFirstInitializationCompleted;

        public abstract override IEnumerable<AlarmSentry> GetAlarmsSentries();

        /// <summary>
        /// null means not yet decided for the current link; true makes remote state changes flow
        /// into editable state via PropertyChanged handlers; initialization sets it to false.
        /// </summary>
        public bool? SynchronizeEditableFromRemote { get; private set; }

        public SilentRealignMode SilentRealignMode { get => m_SilentRealignMode; set => m_SilentRealignMode = value; }

        protected SynchronizableEntity(IComponentAwareEntityModel model, Guid? guid = null, IEntityModel? ownerModel = null)
            : base(model, guid, ownerModel)
        {
            // ForceRemoteValue is also the only mode for which
            // CanSilentlySynchronizeFromEditableState returns true by default.
            SilentRealignMode = SilentRealignMode.ForceRemoteValue;
            m_desynchronizationEntries = new ThreadSafeList<DesynchronizationEntry>();
            SynchronizeEditableFromRemote = null;

            // Only the entity itself is subscribed here when it is a dynamic container; nested
            // dynamic containers are subscribed on the first link-up.
            if (this is IDynamicComponentContainer dynamicContainer)
            {
                dynamicContainer.ChildrenChanged += OnChildChildrenChanged;
                dynamicContainer.ComponentsChanged += OnChildComponentsChanged;
            }
        }

        protected void SetSilentRealignMode(SilentRealignMode value)
        {
            m_SilentRealignMode = value;
        }

        protected SilentRealignMode GetSilentRealignMode()
        {
            return m_SilentRealignMode;
        }

        protected override void OnResumingCommunicationLink(bool ignoreNextDesynchronization)
        {
            base.OnResumingCommunicationLink(ignoreNextDesynchronization);
            // Going back to null lets the next OnLinkUp take the value from
            // IgnoreNextDesynchronization again, since OnLinkUp only assigns it while it is null.
            if (ignoreNextDesynchronization)
            {
                SynchronizeEditableFromRemote = null;
            }
        }

        protected override void OnInitializationStarted(InitializationStartedEventArgs args)
        {
            // Cleared before the base runs so entries from an earlier attempt can't mix with the
            // new check.
            m_desynchronizationEntries.Clear();
            base.OnInitializationStarted(args);
        }

        protected override void OnInitializationSucceeding(Operation operation)
        {
            m_desynchronized = false;
            m_realigned = false;
            base.OnInitializationSucceeding(operation);

            // Components in IStatusAgnostic containers are left out of the comparison; they are
            // copied from remote separately by ForceSynchronizeReadOnlyComponents.
            List<IRemoteableComponent> components = ((IComponentContainer)this).FindComponents<IRemoteableComponent>()
                .Where(x => !(x.Container is IStatusAgnostic))
                .ToList();
            m_DesynchronizedComponents = components;

            // null or false both lead to a check, and true skips it. Example:
            // IgnoreNextDesynchronization true at link-up sets the flag true, so this run skips
            // the check and the flag becomes false.
            bool checkDesynchronization = SynchronizeEditableFromRemote.HasValue
                ? !SynchronizeEditableFromRemote.Value
                : true;
            SynchronizeEditableFromRemote = false;

            if (checkDesynchronization)
            {
                CheckDesynchronizedComponents(components);

                // The confirmation hook receives the live list and may change it, so the count is
                // tested again afterwards.
                if (m_desynchronizationEntries.Count > 0)
                {
                    DesynchronizedComponentConfirmation(m_desynchronizationEntries);
                }

                if (m_desynchronizationEntries.Count > 0)
                {
                    m_desynchronized = true;
                    // A copy is reported and the list emptied. This path returns before
                    // AttachEvents, so editable changes are not requested out until a realign or
                    // ForceSynchronization; a null answer from ReportDesynchronized counts as not
                    // realigned.
                    DesynchronizationEntry[] entries = m_desynchronizationEntries.ToArray();
                    m_desynchronizationEntries.Clear();
                    if (ReportDesynchronized(entries).GetValueOrDefault())
                    {
                        m_realigned = true;
                    }
                    return;
                }

                // No mismatches: success is reported, read-only components take their remote
                // values, and then the editable handlers are attached.
                ReportSynchronized();
                ForceSynchronizeReadOnlyComponents();
            }

            AttachEvents();
        }

        protected override void OnInitializationSucceeded(InitializationSucceededEventArgs args, bool wasDesynchronized)
        {
            base.OnInitializationSucceeded(args, wasDesynchronized);

            // Components whose value was coerced are collected after the base has finished
            // initialization.
            List<IRemoteableComponent> coercedComponents = ((IComponentContainer)this).FindComponents<IRemoteableComponent>()
                .Where(c => c.IsValueCoerced)
                .ToList();

            IsBusy = true;
            HandleClampedComponents(coercedComponents);
            IsBusy = false;
        }

        protected virtual void HandleClampedComponents(List<IRemoteableComponent> remoteableComponents)
        {
            // Restricted components are skipped. Each other component requests its current
            // editable state and is added to the list, and the report is raised only when at least
            // one was requested.
            List<IRemoteableComponent> coerced = new List<IRemoteableComponent>();
            foreach (IRemoteableComponent component in remoteableComponents)
            {
                if (!component.IsRestricted())
                {
                    component.RequestSynchronize(component.EditableState);
                    coerced.Add(component);
                }
            }

            if (coerced.Count > 0)
            {
                ReportComponentsValueCoerced(coerced);
            }
        }

        private void ForceSynchronizeReadOnlyComponents()
        {
            // The complement of the filter in OnInitializationSucceeding: only components in
            // IStatusAgnostic containers, overwritten from remote without forceUpdating.
            List<IRemoteableComponent> readOnlyComponents = ((IComponentContainer)this).FindComponents<IRemoteableComponent>()
                .Where(x => x.Container is IStatusAgnostic)
                .ToList();
            ForceSynchronizeEditableFromRemote(readOnlyComponents, false, false);
        }

        private void AttachEvents()
        {
            // null before the first successful initialization and after DisposeReferences, in
            // which case only the flag is reset.
            IList<IRemoteableComponent>? components = m_DesynchronizedComponents;
            if (components != null)
            {
                // DetachSynchronizationEvents removes both the PropertyChanged and the
                // Desynchronized handler. Only the Desynchronized one is added back, so after this
                // call remote changes no longer flow into editable state through this entity, and
                // no handler is doubled.
                DetachSynchronizationEvents(components);
                AttachEventsToSynchronizeFromEditable(components);
            }
            IgnoreNextDesynchronization = false;
        }

        protected virtual void ReportSynchronized()
        {
        }

        /// <summary>
        /// The answer to an aggregated command (initialization, realign): each of its operations runs through the
        /// handler registered for it, and the answer is executed when none of them was rejected; an operation that no
        /// handler takes neither passes nor fails it.
        /// </summary>
        protected virtual bool OnAggregatedOperation(Operation operation)
        {
            var success = true;
            foreach (var subOperation in ((BaseAggregatedOperation)operation).Operations)
            {
                // Example: sub-results true, null and false give false; true and null give true;
                // an empty operation list gives true.
                var executed = Execute(subOperation);
                if (executed.HasValue)
                    success &= executed.Value;
            }

            return success;
        }

        /// <summary>
        /// Hook run on the live entry list before it is reported; an override that empties the list
        /// makes the initialization count as synchronized.
        /// </summary>
        protected virtual void DesynchronizedComponentConfirmation(ThreadSafeList<DesynchronizationEntry> desynchronizedEntries)
        {
        }

        private void CheckDesynchronizedComponents(IEnumerable<IRemoteableComponent> components)
        {
            bool isFirst = true;
            // Checked once for the whole pass, keyed on the device serial. The result decides
            // below whether mismatches become entries or are overwritten from remote.
            bool allowSynchronization = AccessManager.Instance.Check("ARMONIA.DEVICES.ALLOW_SYNCH." + Serial, 2, string.Format("Access to device with serial {0}", Serial));

            foreach (IRemoteableComponent component in components)
            {
                // ISkipDesync and restricted components are marked synchronized so the
                // NotSynchronized test below passes over them, though the locking check still runs
                // for them.
                if (component is ISkipDesync)
                {
                    component.SetSynchronization(StateSynchronization.Synchronized);
                }

                if (component.IsRestricted())
                {
                    component.SetSynchronization(StateSynchronization.Synchronized);
                }

                // A locking mismatch is recorded for each lockable component before the
                // synchronization test, whether or not its state is synchronized.
                if (component is ILockableRemoteableComponent lockable)
                {
                    if (lockable.EditableLocking != lockable.RemoteLocking)
                    {
                        OnComponentDesynchronized(lockable);
                    }
                }

                if (component.Synchronization != StateSynchronization.NotSynchronized)
                {
                    continue;
                }

                // Without permission, or when remotely locked, the component is overwritten from
                // remote one at a time. forcedDueLocking is true only for the first such component
                // and only when permission exists; for example, two locked components with
                // permission pass true then false.
                if (!allowSynchronization || component.IsRemotelyLocked())
                {
                    List<IRemoteableComponent> single = new List<IRemoteableComponent> { component };
                    ForceSynchronizeEditableFromRemote(single, false, allowSynchronization && isFirst);
                    isFirst = false;
                }
                else if (component.ParentOrDefault<IComponentContainer>(c => c is IForceEditableStateOnComponents) != null)
                {
                    component.RequestSynchronize();
                }
                else
                {
                    IEditableMultiComponent? multiComponent = component as IEditableMultiComponent;
                    // A multi-component with merged parts whose base and editable states differ,
                    // or whose editable state differs from the remote one, is requested out
                    // instead of being recorded; any other case becomes an entry.
                    if (multiComponent != null && multiComponent.MergedComponents.Count() != 0 &&
                        (!Equals(multiComponent.BaseEditableState, multiComponent.EditableState) || !Equals(multiComponent.EditableState, component.RemoteState)))
                    {
                        component.RequestSynchronize();
                        continue;
                    }

                    OnComponentDesynchronized(component);
                }
            }
        }

        protected override void OnRealignSucceeding(Operation operation)
        {
            base.OnRealignSucceeding(operation);
            // After a realign, every remoteable component, including IStatusAgnostic ones, gets
            // only the editable-side handler.
            List<IRemoteableComponent> components = ((IComponentContainer)this).FindComponents<IRemoteableComponent>().ToList();
            DetachSynchronizationEvents(components);
            AttachEventsToSynchronizeFromEditable(components);
        }

        protected override void OnRealignAborted(RealignAbortedEventArgs args)
        {
            // On abort, every component's editable value falls back to the remote value before the
            // base handles the abort.
            ForceSynchronizeEditableFromRemote(((IComponentContainer)this).FindComponents<IRemoteableComponent>().ToArray(), false, false);
            base.OnRealignAborted(args);
        }

        protected void ForceSynchronizeEditableFromRemote(IList<IRemoteableComponent>? components, bool forceUpdating = false, bool forcedDueLocking = false)
        {
            // A null list returns without calling OnForceSynchronizeFromRemote.
            if (components == null)
            {
                return;
            }

            try
            {
                // Pauseable components stay paused while states are rewritten, and the finally
                // block resumes them even when a component fails.
                foreach (IPauseable pauseable in components.OfType<IPauseable>())
                {
                    pauseable.IsPaused = true;
                }

                foreach (IRemoteableComponent component in components)
                {
                    try
                    {
                        component.OnSynchronizingFromRemote();

                        // Only NotSynchronized components are overwritten, plus Updating ones when
                        // forceUpdating is true; nothing is copied while the link is inactive or
                        // the remote state is invalid.
                        if (IsLinkActive && component.IsRemoteStateValid &&
                            (component.Synchronization == StateSynchronization.NotSynchronized ||
                             (forceUpdating && component.Synchronization == StateSynchronization.Updating)))
                        {
                            // With no merged parts, the remote value becomes the base state. With
                            // parts, it becomes the base only if previewing it yields the same
                            // value; otherwise a synchronize request is sent.
                            if (component is IEditableMultiComponent multiComponent)
                            {
                                if (!multiComponent.MergedComponents.Any())
                                {
                                    multiComponent.BaseEditableState = component.RemoteState;
                                }
                                else if (!Equals(component.EditableState, component.RemoteState))
                                {
                                    if (Equals(multiComponent.PreviewEditableState(component.RemoteState), component.RemoteState))
                                    {
                                        multiComponent.BaseEditableState = component.RemoteState;
                                    }
                                    else
                                    {
                                        component.RequestSynchronize();
                                    }
                                }
                            }
                            else if (component.EditableState is byte[])
                            {
                                // The byte array is copied so editable and remote state don't
                                // share one buffer; a null remote value gives an empty array.
                                byte[] remoteBytes = (byte[])component.RemoteState ?? Array.Empty<byte>();
                                byte[] copy = new byte[remoteBytes.Length];
                                remoteBytes.CopyTo(copy, 0);
                                component.EditableState = copy;
                            }
                            else
                            {
                                component.EditableState = component.RemoteState;
                            }
                        }

                        if (IsLinkActive && component is ILockableRemoteableComponent lockable && lockable.IsRemoteLockingValid)
                        {
                            lockable.EditableLocking = lockable.RemoteLocking;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The wrapping exception names the component path and ends the loop; the
                        // finally block still resumes paused components, but
                        // OnForceSynchronizeFromRemote is not reached.
                        throw new Exception("An error occurred while handling the following component " + component.GetComponentPath(), ex);
                    }
                }
            }
            finally
            {
                foreach (IPauseable pauseable in components.OfType<IPauseable>())
                {
                    pauseable.IsPaused = false;
                }
            }

            OnForceSynchronizeFromRemote(forcedDueLocking);
        }

        protected virtual void OnForceSynchronizeFromRemote(bool forcedDueLocking = false)
        {
        }

        private void AttachSynchronizationEvents(IEnumerable<IRemoteableComponent> components)
        {
            // Remote-side handlers are attached only while the flag is true; null or false
            // attaches nothing.
            if (SynchronizeEditableFromRemote.HasValue && SynchronizeEditableFromRemote.Value)
            {
                AttachEventsToSynchronizeFromRemote(components);
            }
        }

        private void AttachEventsToSynchronizeFromEditable(IEnumerable<IRemoteableComponent>? components)
        {
            if (components == null)
            {
                return;
            }

            foreach (IRemoteableComponent component in components)
            {
                // Removing before adding keeps a single subscription per component when this is
                // called repeatedly.
                component.Desynchronized -= OnSynchronizeFromEditableState;
                component.Desynchronized += OnSynchronizeFromEditableState;
            }
        }

        private void AttachEventsToSynchronizeFromRemote(IEnumerable<IRemoteableComponent> components)
        {
            foreach (IRemoteableComponent component in components)
            {
                component.PropertyChanged -= OnSynchronizeFromRemoteState;
                component.PropertyChanged += OnSynchronizeFromRemoteState;
            }
        }

        private void OnChildComponentsChanged(object? sender, ComponentsCollectionChangedEventArgs e)
        {
            if (e.RemovedComponents != null)
            {
                DetachSynchronizationEvents(e.RemovedComponents.OfType<IRemoteableComponent>());
            }

            if (e.AddedComponents != null)
            {
                AttachSynchronizationEvents(e.AddedComponents.OfType<IRemoteableComponent>());
            }
        }

        private void OnChildChildrenChanged(object? sender, ChildrenCollectionChangedEventArgs e)
        {
            // A removed child loses its own and every nested dynamic container's subscriptions,
            // together with its components' handlers; added children get the same wiring in
            // reverse.
            if (e.RemovedChildren != null)
            {
                foreach (IComponentContainer child in e.RemovedChildren)
                {
                    if (child is IDynamicComponentContainer dynamicChild)
                    {
                        dynamicChild.ComponentsChanged -= OnChildComponentsChanged;
                        dynamicChild.ChildrenChanged -= OnChildChildrenChanged;
                        foreach (IDynamicComponentContainer descendant in IComponentContainerExtensions.FindChildren<IDynamicComponentContainer>(dynamicChild, null))
                        {
                            descendant.ComponentsChanged -= OnChildComponentsChanged;
                            descendant.ChildrenChanged -= OnChildChildrenChanged;
                        }
                    }
                    DetachSynchronizationEvents(child.FindComponents<IRemoteableComponent>());
                }
            }

            if (e.AddedChildren != null)
            {
                foreach (IComponentContainer child in e.AddedChildren)
                {
                    if (child is IDynamicComponentContainer dynamicChild)
                    {
                        dynamicChild.ComponentsChanged += OnChildComponentsChanged;
                        dynamicChild.ChildrenChanged += OnChildChildrenChanged;
                        foreach (IDynamicComponentContainer descendant in IComponentContainerExtensions.FindChildren<IDynamicComponentContainer>(dynamicChild, null))
                        {
                            descendant.ComponentsChanged += OnChildComponentsChanged;
                            descendant.ChildrenChanged += OnChildChildrenChanged;
                        }
                    }
                    // Components of an added child only get remote-side handlers, and only while
                    // SynchronizeEditableFromRemote is true.
                    AttachSynchronizationEvents(child.FindComponents<IRemoteableComponent>());
                }
            }
        }

        private void DetachSynchronizationEvents(IEnumerable<IRemoteableComponent>? components)
        {
            if (components == null)
            {
                return;
            }

            foreach (IRemoteableComponent component in components)
            {
                DetachSynchronizationEvents(component);
            }
        }

        private void DetachSynchronizationEvents(IRemoteableComponent remoteableComponent)
        {
            remoteableComponent.PropertyChanged -= OnSynchronizeFromRemoteState;
            remoteableComponent.Desynchronized -= OnSynchronizeFromEditableState;
        }

        private void OnSynchronizeFromRemoteState(object? sender, PropertyChangedEventArgs args)
        {
            // Only IsRemoteStateValid and StateDetails changes trigger a copy of remote state;
            // other property names go to the locking branch.
            IRemoteableComponent component = (IRemoteableComponent)sender!;
            if (component == null || args.PropertyName == null)
            {
                return;
            }

            if (args.PropertyName.Equals("IsRemoteStateValid") || args.PropertyName.Equals("StateDetails"))
            {
                if (!component.IsRemoteStateValid)
                {
                    LogManager.WriteWarning($"Synchronization for component '{component.GetComponentPath()}' skipped because remote state is not valid");
                    return;
                }

                // Multi-components follow the same rules as in ForceSynchronizeEditableFromRemote,
                // with a trace entry before the fallback request.
                if (sender is IEditableMultiComponent multiComponent)
                {
                    if (!multiComponent.MergedComponents.Any())
                    {
                        multiComponent.BaseEditableState = component.RemoteState;
                        return;
                    }

                    if (!Equals(component.EditableState, component.RemoteState))
                    {
                        if (Equals(multiComponent.PreviewEditableState(component.RemoteState), component.RemoteState))
                        {
                            multiComponent.BaseEditableState = component.RemoteState;
                            return;
                        }

                        LogManager.WriteTrace("Warning: Unhandled synchronize request for grouped multi-component (forcing remote synchronize)", new object[] { GetType().Name });
                        component.RequestSynchronize();
                    }
                }
                else
                {
                    // Copy errors are logged rather than rethrown, so an exception does not
                    // propagate out of the PropertyChanged raise.
                    try
                    {
                        if (component.EditableState is byte[])
                        {
                            byte[] remoteBytes = (byte[])component.RemoteState ?? Array.Empty<byte>();
                            byte[] copy = new byte[remoteBytes.Length];
                            remoteBytes.CopyTo(copy, 0);
                            component.EditableState = copy;
                        }
                        else
                        {
                            component.EditableState = component.RemoteState;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogManager.WriteWarning(ex.GetLogMessage("Exception while synchronizing component '" + component.GetComponentPath() + "' from remote state"));
                    }
                }
            }
            else if (sender is ILockableRemoteableComponent lockable)
            {
                // Valid remote locking is copied into editable locking; otherwise a warning is
                // logged and nothing changes.
                if (args.PropertyName.Equals("IsRemoteLockingValid") || args.PropertyName.Equals("StateDetails"))
                {
                    if (lockable.IsRemoteLockingValid)
                    {
                        lockable.EditableLocking = lockable.RemoteLocking;
                        return;
                    }

                    LogManager.WriteWarning($"Synchronization for lockable component '{component.GetComponentPath()}' skipped because remote locking state is not valid");
                }
            }
        }

        private void OnSynchronizeFromEditableState(object? sender, EventArgs args)
        {
            // Editable changes are requested out only while linked, and only when the mode is not
            // the enum's default value and CanSilentlySynchronizeFromEditableState allows it.
            if (!IsLinked)
            {
                return;
            }

            if (!(sender is IRemoteableComponent component))
            {
                return;
            }

            if (m_SilentRealignMode != default(SilentRealignMode) && CanSilentlySynchronizeFromEditableState(component))
            {
                component.RequestSynchronize();
            }
        }

        protected virtual bool CanSilentlySynchronizeFromEditableState(IRemoteableComponent component)
        {
            // With this default, only ForceRemoteValue, the mode the constructor sets, allows the
            // request.
            return GetSilentRealignMode() == SilentRealignMode.ForceRemoteValue;
        }

        private void OnComponentDesynchronized(IRemoteableComponent component)
        {
            // The entry carries the component path, its editable and remote values and the
            // component itself for the report.
            m_desynchronizationEntries.Add(new DesynchronizationEntry(component.GetComponentPath(), component.EditableState, component.RemoteState, component));
        }

        private void OnComponentDesynchronized(ILockableRemoteableComponent component)
        {
            m_desynchronizationEntries.Add(new DesynchronizationEntry(component.GetComponentPath(), component.EditableLocking, component.RemoteLocking, component));
        }

        /// <summary>
        /// Entries added before initialization starts are cleared there; entries added during the
        /// check or the confirmation hook are reported along with component mismatches.
        /// </summary>
        protected void ReportDesynchronization(string description, object localValue, object remoteValue)
        {
            m_desynchronizationEntries.Add(new DesynchronizationEntry(description, localValue, remoteValue));
        }

        protected override void OnLinkUp()
        {
            // The remove-then-add pairs below keep each nested container subscribed once, even if
            // the constructor already subscribed the entity itself.
            if (Interlocked.CompareExchange(ref m_IsFirstInitializationCompleted, 1, 0) == 0)
            {
                foreach (IDynamicComponentContainer container in IComponentContainerExtensions.FindChildren<IDynamicComponentContainer>(this, null))
                {
                    container.ChildrenChanged -= OnChildChildrenChanged;
                    container.ComponentsChanged -= OnChildComponentsChanged;
                    container.ChildrenChanged += OnChildChildrenChanged;
                    container.ComponentsChanged += OnChildComponentsChanged;
                }
            }

            // Decided once per link: the value stays until a resume with
            // ignoreNextDesynchronization clears it to null; initialization sets false.
            if (!SynchronizeEditableFromRemote.HasValue)
            {
                SynchronizeEditableFromRemote = IgnoreNextDesynchronization;
                IgnoreNextDesynchronization = false;
            }

            // Attaches remote-side handlers only when the flag is true at this point.
            AttachSynchronizationEvents(((IComponentContainer)this).FindComponents<IRemoteableComponent>());
        }

        protected virtual void HandleLinkDownForComponent(IRemoteComponent remoteComponent)
        {
            // String components, fireable locking components, components without state details and
            // restricted ones keep their remote state; every other component is reset to its
            // default.
            if (!(remoteComponent is RemoteComponent<string>) &&
                !(remoteComponent is IFireableLockingComponent) &&
                remoteComponent.StateDetails != null &&
                !remoteComponent.IsRestricted())
            {
                remoteComponent.ResetRemoteStateToDefault();
            }
        }

        protected override void OnLinkDown()
        {
            base.OnLinkDown();
            // Handlers are detached before the remote states are reset, so the resets below do not
            // run this entity's synchronization handlers.
            m_desynchronizationEntries.Clear();

            IRemoteComponent[] components = ((IComponentContainer)this).FindComponents<IRemoteComponent>().ToArray();
            DetachSynchronizationEvents(components.OfType<IRemoteableComponent>());
            foreach (IRemoteComponent component in components)
            {
                HandleLinkDownForComponent(component);
            }
        }

        protected override void DisposeChild(IComponentContainer child)
        {
            // Unsubscribes the child and each nested dynamic container before the base disposes
            // it, so this entity stops reacting to their changes.
            if (child is IDynamicComponentContainer dynamicChild)
            {
                dynamicChild.ComponentsChanged -= OnChildComponentsChanged;
                dynamicChild.ChildrenChanged -= OnChildChildrenChanged;
                foreach (IDynamicComponentContainer descendant in IComponentContainerExtensions.FindChildren<IDynamicComponentContainer>(dynamicChild, null))
                {
                    descendant.ComponentsChanged -= OnChildComponentsChanged;
                    descendant.ChildrenChanged -= OnChildChildrenChanged;
                }
            }

            DetachSynchronizationEvents(child.FindComponents<IRemoteableComponent>());
            base.DisposeChild(child);
        }

        protected override void DisposeComponent(Components.IComponent component)
        {
            if (component is IRemoteableComponent remoteable)
            {
                DetachSynchronizationEvents(remoteable);
            }
            base.DisposeComponent(component);
        }

        protected override void DisposeReferences()
        {
            // Drops the stored operation and snapshot, so later AttachEvents calls only reset
            // IgnoreNextDesynchronization.
            m_Operation = null;
            m_DesynchronizedComponents = null;
            m_desynchronizationEntries?.Clear();
            base.DisposeReferences();
        }

        protected override void ReportInitializationEnded(Operation operation)
        {
            // Kept for ForceSynchronization. Success is reported now only when no mismatch was
            // found or ReportDesynchronized answered true; otherwise reporting waits for
            // ForceSynchronization.
            m_Operation = operation;
            ReportInitializationSucceeding(operation);
            if (!m_desynchronized || m_realigned)
            {
                ReportInitializationSucceeded(operation, m_realigned);
            }
        }

        /// <summary>
        /// true calls Realign and refreshes read-only components. false takes remote values for the
        /// snapshot, including Updating components, and attaches editable handlers. null only
        /// reports. In each case success is reported with wasDesynchronized true, using the
        /// operation kept by ReportInitializationEnded.
        /// </summary>
        public virtual void ForceSynchronization(bool? p_EditableStateToAmp)
        {
            if (p_EditableStateToAmp.HasValue)
            {
                if (p_EditableStateToAmp.Value)
                {
                    Realign();
                    ForceSynchronizeReadOnlyComponents();
                }
                else
                {
                    ForceSynchronizeEditableFromRemote(m_DesynchronizedComponents, true, false);
                    ForceSynchronizeReadOnlyComponents();
                    AttachEvents();
                }
                ResetDesynchronizationState();
            }

            ReportInitializationSucceeded(m_Operation!, true);
        }
    }
}
