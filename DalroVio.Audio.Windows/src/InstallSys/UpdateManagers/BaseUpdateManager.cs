using System;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.BaseImplementations;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows.InstallSys.UpdateManagers
{
    /// <summary>
    /// Base of the managers that keep the audio system in step with the installation system it is
    /// deployed to. A value the server pushes is applied to an entity as a synchronizing action: the
    /// entity is marked as synchronizing from the installation system while it changes, so the
    /// change is not sent back to the server (see InstallationSystemCommandsHelper.SetInstSysParameter).
    /// </summary>
    internal abstract class BaseUpdateManager : DisposableBase
    {
        #region Constructors

        protected BaseUpdateManager(AudioSystem audioSystem, InstallationSystemManager installSysManager)
        {
            AudioSystem = audioSystem ?? throw new ArgumentNullException(nameof(audioSystem));
            Manager = installSysManager ?? throw new ArgumentNullException(nameof(installSysManager));
        }

        #endregion Constructors

        #region Properties

        protected AudioSystem AudioSystem { get; }

        protected InstallationSystemManager Manager { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Runs the action on the entity marked as synchronizing from the installation system.
        /// </summary>
        protected bool TryExecuteSynchronizingAction<T>(T entity, Action<T> action) where T : I4221SyncrhonizableEntity
        {
            return TryExecuteSynchronizingAction(entity, x => x, action);
        }

        /// <summary>
        /// Runs the action on the item while the entity the selector gives for it is marked as
        /// synchronizing from the installation system. A mark already set (by another synchronization)
        /// is left to its owner. False when the action threw; the exception is logged.
        /// </summary>
        protected bool TryExecuteSynchronizingAction<T>(T item, Func<T, I4221SyncrhonizableEntity> getSynchronizableEntity, Action<T> action)
        {
            I4221SyncrhonizableEntity entity = getSynchronizableEntity(item);
            bool isSynchronizing = false;
            using (var token = entity.IsSyncronizingFrom4221.Lock.CreateUpgradeableReadToken())
            {
                token.Acquire();
                if (!entity.IsSyncronizingFrom4221.Value)
                {
                    entity.IsSyncronizingFrom4221.Value = true;
                    isSynchronizing = true;
                }
            }

            try
            {
                action(item);
                return true;
            }
            catch (Exception ex)
            {
                LogManager.WriteWarning(ex.GetLogMessage("Exception while applying an installation system update"));
                return false;
            }
            finally
            {
                if (isSynchronizing)
                {
                    entity.IsSyncronizingFrom4221.Value = false;
                }
            }
        }

        /// <summary>
        /// Sets the entity's installation-system scene status as a synchronizing action; false when it
        /// was refused or threw.
        /// </summary>
        protected bool TrySetInstallSceneStatus<TEntity, TSceneStatus>(TEntity entity, TSceneStatus status)
            where TEntity : I4221SyncrhonizableEntity, IInstSysSceneStatusAware<TSceneStatus>
        {
            bool result = false;
            return TryExecuteSynchronizingAction(entity, x => result = x.SetInstallSysSceneStatus(status)) && result;
        }

        /// <summary>
        /// Starts following the deployed server, with the configuration deployed to it when there is one.
        /// </summary>
        public abstract void Start(TotalConfigurationStatus config);

        public abstract void Stop();

        #endregion Methods
    }
}
