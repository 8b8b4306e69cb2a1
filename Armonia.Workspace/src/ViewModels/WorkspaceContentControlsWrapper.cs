/*
 * Keeps one PositionAwareContentControl per entity reported by the audio system, so each entity
 * can appear in the workspace as a box with its own position, size, angle, lock and z-order. The
 * audio system's add, remove and reset events are not handled at once. They are queued, and
 * dequeueOperations drains them after a delay by calling wrap, unwrap or unwrapAll, which raise
 * WrapperAdded or WrapperRemoved. Layout is kept as BaseStatus records: GetStatus writes one
 * record per wrapper. SetStatus applies records to wrappers that exist and parks the rest in
 * m_wrapperStatuses, which wrap reads when the matching control is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Armonia.Common;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Projects.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Controls;
using DalroVio.Controls.AttachedProperties.Generic;
using DalroVio.Controls.Designer;
using Armonia.Workspace.Controls;
using static DalroVio.Controls.Designer.DesignerBoxItem;
using static DalroVio.Controls.Designer.DesignerCanvas;
using DalroVio.Controls.Layout;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.MVVM.Windows.Collections.Advanced;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.Extensions;
using DalroVio.Entities.Interfaces;
// ReSharper disable LocalVariableHidesMember

namespace Armonia.Workspace.ViewModels
{
    public class WorkspaceContentControlsWrapper : IWrapperProvider<IEntity, PositionAwareContentControl>, IStatusAware
    {
        /// <summary>
        /// Created on first read of Instance. The constructor subscribes to services resolved
        /// through Caliburn.Micro IoC, so those services must be resolvable before that first read.
        /// </summary>
        private static WorkspaceContentControlsWrapper m_instance;

        public static WorkspaceContentControlsWrapper Instance => m_instance ?? (m_instance = new WorkspaceContentControlsWrapper());

        private readonly Dictionary<IEntity, PositionAwareContentControl> m_generated;
        /// <summary>
        /// Pending work in arrival order; the entity is null for ClearEntities.
        /// </summary>
        private readonly ThreadSafeQueue<Tuple<queuedOperation, IEntity>> m_queuedOperations;
        private enum queuedOperation {AddEntity, RemoveEntity, ClearEntities}
        private DataTemplate m_entityBaseDataTemplate;
        /// <summary>
        /// True from AudioSystemLoading until AudioSystemLoaded or AudioSystemLoadFailed.
        /// </summary>
        private bool m_loadingAudioSystem;
        /// <summary>
        /// True between Resetting and Resetted. Per-entity removals are dropped in that window
        /// because the queued ClearEntities removes every wrapper anyway.
        /// </summary>
        private bool m_resetting;
        private DataTemplate m_workspaceGraphicComponentDataTemplate;
        /// <summary>
        /// Statuses keyed by entity id that wait for a wrapper. SetStatus replaces the whole map,
        /// unwrap removes an entry, and unwrapAll empties it.
        /// </summary>
        private Dictionary<Guid,BaseStatus> m_wrapperStatuses;

        private WorkspaceContentControlsWrapper()
        {
            m_queuedOperations = new ThreadSafeQueue<Tuple<queuedOperation, IEntity>>();
            m_generated = new Dictionary<IEntity, PositionAwareContentControl>();
            m_wrapperStatuses = new Dictionary<Guid, BaseStatus>();

            var audioSystem = Caliburn.Micro.IoC.Get<IAudioPluginHost>().AudioSystem;
            audioSystem.EntityAdded += Audio_EntityAdded;
            audioSystem.EntityRemoved += Audio_EntityRemoved;
            audioSystem.Resetting += Audio_Resetting;
            audioSystem.Resetted += Audio_Resetted;
            var manager = Caliburn.Micro.IoC.Get<IAudioSystemManagementService>();
            manager.AudioSystemLoading += Manager_AudioSystemLoading;
            manager.AudioSystemLoaded += Manager_AudioSystemLoaded;
            // A failed load uses the same handler as a successful one, so the loading flag is
            // cleared and realignment is requested in both cases.
            manager.AudioSystemLoadFailed += Manager_AudioSystemLoaded;
        }

        #region EVENTS
        /// <summary>
        /// Both events are raised from dequeueOperations, after the scheduling delay, not from
        /// inside the audio system's own events.
        /// </summary>
        public event EventHandler<KeyValuePair<IEntity, PositionAwareContentControl>> WrapperAdded;
        public event EventHandler<KeyValuePair<IEntity, PositionAwareContentControl>> WrapperRemoved;
        #endregion

        #region HANDLERS

        private void Audio_EntityAdded(object sender, EntityAddedEventArgs e)
        {
            enqueue(queuedOperation.AddEntity, e.Entity);
        }

        private void Audio_EntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if(m_resetting) return;
            enqueue(queuedOperation.RemoveEntity, e.Entity);
        }

        private void Audio_Resetted(object sender, AudioSystemResettedEventArgs e)
        {
            m_resetting = false;
        }

        private void Audio_Resetting(object sender, EventArgs e)
        {
            m_resetting = true;
            // The ClearEntities entry has a null entity, which dequeueOperations never reads for
            // that case. It is scheduled with a shorter delay than the default 300.
            enqueue(queuedOperation.ClearEntities, null, 100);
        }

        private void Manager_AudioSystemLoaded(object sender, EventArgs e)
        {
            m_loadingAudioSystem = false;
            // Realignment is requested twice, at delays of 300 and 1300.
            Task.Factory.StartOnNextUiCycle(DesignerBoxLinkedContentControl.RequestRealign, 300);
            Task.Factory.StartOnNextUiCycle(DesignerBoxLinkedContentControl.RequestRealign, 1300);
        }


        private void Manager_AudioSystemLoading(object sender, EventArgs e)
        {
            m_loadingAudioSystem = true;
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Parses the id with Guid.Parse, which throws FormatException if the Id is not a GUID
        /// string. If a wrapper with that id exists, its settings are restored now. Otherwise the
        /// status is stored in pendingStatuses, and a later status with the same id overwrites it.
        /// </summary>
        private void applyWrapperStatus(BaseStatus status, Dictionary<Guid, BaseStatus> pendingStatuses, Dictionary<Guid, KeyValuePair<IEntity, PositionAwareContentControl>> byId)
        {
            var id = Guid.Parse(status.Id);
            if (byId.TryGetValue(id, out var wrapper))
            {
                var (entity, control) = wrapper;
                restorePreviousSettings(entity, control, status);
            }
            else
            {
                pendingStatuses[id] = status;
            }
        }

        private void dequeueOperations()
        {
            // One drain processes every entry queued so far, including entries whose own scheduled
            // drain has not run yet. Those later drains find the queue empty and do nothing. The
            // write lock is held only around Dequeue.
            while (m_queuedOperations.Count > 0)
            {
                Tuple<queuedOperation, IEntity> task;
                using (var token = m_queuedOperations.Lock.CreateWriteToken())
                {
                    token.Acquire();
                    task = m_queuedOperations.Dequeue();
                }

                switch (task.Item1)
                {
                    case queuedOperation.AddEntity:
                        wrap(task.Item2);
                        break;
                    case queuedOperation.RemoveEntity:
                        unwrap(task.Item2);
                        break;
                    case queuedOperation.ClearEntities:
                        unwrapAll();
                        break;
                    // Reached only if a new enum value is added without a case here.
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }

        private void enqueue(queuedOperation operation, IEntity entity, int delay = 300)
        {
            m_queuedOperations.Enqueue(new Tuple<queuedOperation, IEntity>(operation, entity));
            // Every enqueue schedules its own drain, so a burst of events is handled in order by
            // whichever drain runs first.
            Task.Factory.StartOnNextUiCycleRecursive(dequeueOperations, delay);
        }

        /// <summary>
        /// Restores only the properties the entity does not expose itself. For example, an entity
        /// that implements IPositionAware keeps its own Left and Top, but its size, angle, lock and
        /// z-order still come from the status. The unboxing casts need each value stored as exactly
        /// double, bool or int, as CreateEntityStatusFromLayoutManager and GetStatus write them.
        /// ZIndex boxed as a double would throw InvalidCastException.
        /// </summary>
        private void restorePreviousSettings(IEntity entity, PositionAwareContentControl control, BaseStatus wrapperStatus)
        {
            if(!(entity is IPositionAware))
            {
                control.Left = (double)wrapperStatus.Registry["Left"];
                control.Top = (double)wrapperStatus.Registry["Top"];
                control.IsPositionValid = (bool)wrapperStatus.Registry["IsPositionValid"];
            }
            if (!(entity is ISizeAware))
            {
                ((ISizeAware)control).Width = (double)wrapperStatus.Registry["Width"];
                ((ISizeAware)control).IsWidthValid = (bool)wrapperStatus.Registry["IsWidthValid"];
                ((ISizeAware)control).Height = (double)wrapperStatus.Registry["Height"];
                ((ISizeAware)control).IsHeightValid = (bool)wrapperStatus.Registry["IsHeightValid"];
            }
            if (!(entity is IRotationAware))
            {
                ((IRotationAware)control).Angle = (double)wrapperStatus.Registry["Angle"];
                ((IRotationAware)control).IsAngleValid = (bool)wrapperStatus.Registry["IsAngleValid"];
            }
            if (!(entity is ILockAware))
            {
                ((ILockAware)control).IsLocked = (bool)wrapperStatus.Registry["IsLocked"];
            }
            if (!(entity is IZIndexAware))
            {
                ((IZIndexAware)control).ZIndex = (int)wrapperStatus.Registry["ZIndex"];
                ((IZIndexAware)control).IsZIndexValid = (bool)wrapperStatus.Registry["IsZIndexValid"];
            }
        }

        private DataTemplate tryGetEntityBaseDataTemplate()
        {
            // The template is cached only after a lookup finds it. A null result is not cached, so
            // later calls try again. When Application.Current is null, the result is null.
            return m_entityBaseDataTemplate ?? (m_entityBaseDataTemplate = Application.Current?.TryFindResource("DATA_WorskpaceEntityBaseTemplate") as DataTemplate);
        }

        private DataTemplate tryGetWorkspaceGraphicComponentDataTemplate()
        {
            return m_workspaceGraphicComponentDataTemplate ?? (m_workspaceGraphicComponentDataTemplate = Application.Current?.TryFindResource("DATA_WorkspaceGraphicComponent") as DataTemplate);
        }

        private void unwrap(IEntity entity)
        {
            // An entity with no wrapper is ignored. This covers a removal that arrives after a
            // clear has already dropped it.
            if (!m_generated.TryGetValue(entity, out var wrapper)) return;
            m_generated.Remove(entity);
            m_wrapperStatuses.Remove(entity.Id);
            Application.Current?.Pipe(_ => UICommands.HideEntityDetails.Execute(entity, _.MainWindow));
            WrapperRemoved?.Invoke(this, new KeyValuePair<IEntity, PositionAwareContentControl>(entity, wrapper));
            // Content is cleared after WrapperRemoved, so handlers still see the entity inside the
            // control.
            wrapper.Content = null;
            LogManager.WriteTrace($"Entity {entity.Id} un-wrapped");
        }

        private void unwrapAll()
        {
            // The snapshot lets the maps be emptied before any handler runs. A handler that
            // queries TryGetWrapper during WrapperRemoved already gets false.
            var wrappers = m_generated.ToList();
            m_generated.Clear();
            m_wrapperStatuses.Clear();
            LogManager.WriteTrace("Entities wrappers cleared");
            foreach (var wrapper in wrappers)
            {
                Application.Current?.Pipe(_ => UICommands.HideEntityDetails.Execute(wrapper.Key, _.MainWindow));
                WrapperRemoved?.Invoke(this, wrapper);
                wrapper.Value.Content = null;
                LogManager.WriteTrace($"Entity {wrapper.Key.Id} un-wrapped on clear");
            }
        }

        private void wrap(IEntity entity)
        {
            // A graphic component entity gets its own template; every other entity uses the base
            // entity template.
            var gEntity = entity as IGraphicComponentEntity;
            var control = new PositionAwareContentControl
            {
                Content = entity, 
                ContentTemplate = gEntity != null ? tryGetWorkspaceGraphicComponentDataTemplate() : tryGetEntityBaseDataTemplate()
            };

            // A parked status is applied before WrapperAdded, so subscribers see the restored
            // layout. The entry stays in m_wrapperStatuses until unwrap or unwrapAll.
            if (m_wrapperStatuses.TryGetValue(entity.Id, out var value))
            {
                restorePreviousSettings(entity, control, value);
            }

            if (gEntity?.IgnoreAutopositioning == true)
            {
                AutoPositioning.SetIgnore(control,true);
            }

            // Dictionary.Add throws ArgumentException if the same entity is wrapped twice without
            // an unwrap in between.
            m_generated.Add(entity, control);
            WrapperAdded?.Invoke(this, new KeyValuePair<IEntity, PositionAwareContentControl>(entity, control));
            LogManager.WriteTrace($"Entity {entity.Id} wrapped");
        }

        internal void ApplyWrapperStatus(BaseStatus status)
        {
            // Unlike SetStatus, this adds one status to the current pending map instead of
            // replacing it. ToDictionary throws if two wrapped entities share an id.
            applyWrapperStatus(status, m_wrapperStatuses, m_generated.ToDictionary(x => x.Key.Id));
        }
        internal static BaseStatus CreateEntityStatusFromLayoutManager(Guid entityId)
        {
            // Builds a status for one entity from the last loaded layout, in the same key layout
            // that restorePreviousSettings reads. The single & runs both lookups, so Left and Top
            // are always filled. IsPositionValid is true only when both are found. IsLocked is
            // true only when the lookup succeeds and the stored value is true. Each Is*Valid flag
            // records whether its lookup succeeded, and the value beside it is whatever the out
            // variable holds.
            BaseStatus wrapperStatus = new BaseStatus { Id = entityId.ToString() };
 
            // ReSharper disable InlineOutVariableDeclaration
            var validPosition = LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(wrapperStatus.Id, "Left", out var left) &
            LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(wrapperStatus.Id, "Top", out var top);

           
            wrapperStatus.Registry["IsPositionValid"] = validPosition;
            wrapperStatus.Registry["Left"] = left;
            wrapperStatus.Registry["Top"] = top;
            wrapperStatus.Registry["IsLocked"] = LayoutManager.TryGetPropertyValueFromLastLoadedLayout<bool>(wrapperStatus.Id, "IsLocked", out var isLocked) & isLocked;
            wrapperStatus.Registry["IsZIndexValid"] =  LayoutManager.TryGetPropertyValueFromLastLoadedLayout<int>(wrapperStatus.Id, "ZIndex", out var zIndex);
            wrapperStatus.Registry["ZIndex"] = zIndex;
            wrapperStatus.Registry["IsWidthValid"] = LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(wrapperStatus.Id, "Width", out var width);
            wrapperStatus.Registry["Width"] =width;
            wrapperStatus.Registry["IsHeightValid"] = LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(wrapperStatus.Id, "Height", out var height);
            wrapperStatus.Registry["Height"] = height;
            wrapperStatus.Registry["IsAngleValid"] = LayoutManager.TryGetPropertyValueFromLastLoadedLayout<double>(wrapperStatus.Id, "Angle", out var angle);
            wrapperStatus.Registry["Angle"] = angle;
            // ReSharper restore InlineOutVariableDeclaration

            return wrapperStatus;
        }
        #endregion

        #region IStatus
        public BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
        {
            // Entries are keyed items.0, items.1 and so on, following the dictionary's enumeration
            // order. Only the prefix matters to SetStatus.
            BaseStatus status = new BaseStatus { Id = nameof(WorkspaceContentControlsWrapper) };
            int i = 0;
            foreach (var (entity, control) in m_generated)
            {
                status.Registry[$"items.{i}"] = new BaseStatus
                {
                    Id = entity.Id.ToString(),
                    Registry =
                    {
                        {"Left", control.Left},
                        {"Top",control.Top},
                        {"IsPositionValid", control.IsPositionValid},
                        {"Width",((ISizeAware)control).Width},
                        {"IsWidthValid",((ISizeAware)control).IsWidthValid},
                        {"Height",((ISizeAware)control).Height},
                        {"IsHeightValid",((ISizeAware)control).IsHeightValid},
                        {"Angle",((IRotationAware)control).Angle},
                        {"IsAngleValid",((IRotationAware)control).IsAngleValid},
                        {"IsLocked",((ILockAware)control).IsLocked},
                        {"ZIndex",((IZIndexAware)control).ZIndex},
                        {"IsZIndexValid", ((IZIndexAware)control).IsZIndexValid}
                
                    }
                };
                i++;
            }
            return status;
        }

        public void SetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
        {
            var pendingStatuses = new Dictionary<Guid, BaseStatus>();

            LogManager.WriteTrace("Applying wrappers statuses");

            // Snapshot of existing wrappers by entity id, built once for the whole loop.
            var byId = m_generated.ToDictionary(x => x.Key.Id);

            // Only values under keys that start with "items." and that are BaseStatus objects are
            // applied; all other entries are skipped.
            foreach (var wrapperStatus in status.Registry.Where(x => x.Key.StartsWith("items.", StringComparison.Ordinal)).Select(x => x.Value).OfType<BaseStatus>())
            {
                applyWrapperStatus(wrapperStatus, pendingStatuses, byId);
            }

            // The pending map is replaced rather than merged. Statuses from an earlier SetStatus
            // that never found a wrapper are discarded, and statuses already applied to live
            // wrappers are not kept.
            m_wrapperStatuses = pendingStatuses;
        }

        public bool TryGetWrapper(IEntity source, out PositionAwareContentControl wrapper)
        {
            return m_generated.TryGetValue(source, out wrapper);
        }
        #endregion
    }
}
