/*
 * Keeps one file in step between local storage and the cloud store reached through
 * OemClient.Istance. Subclasses supply the upload, download and local delete, plus the IsModified
 * and IsDeleted flags. Sync compares the revision in RemoteCloudFile with a remote entity passed
 * in, then uploads, downloads or deletes. When both sides have diverged it records a DesyncReason,
 * raises OnDesync and stops. ResolveDesync then acts on that reason and on the remote entity kept
 * from the same Sync call, so it must follow the Sync that raised OnDesync.
 */
using DalroVio.ArmoniaProMan.Common.Enum;
using DalroVio.ArmoniaProMan.Common.Interfaces;
using DalroVio.IO;
using DalroVio.WebSDK.Enums;
using DalroVio.WebSDK.OEM;
using DalroVio.WebSDK.OEM.Enums;
using DalroVio.WebSDK.OEM.Models;
using System;
using System.IO;
using System.Threading.Tasks;
using FileEntity = DalroVio.WebSDK.OEM.Models.File;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public abstract class BaseSynchonizableFile : ILocalCloudFile, ISynchronizableItem
    {
        /// <summary>
        /// One static generator shared by every instance, used to pick the pause between download
        /// attempts.
        /// </summary>
        private static Random m_randomDownloadTimeout = new();

        #region attributes
        /// <summary>
        /// Set only by Sync just before OnDesync is raised, and read by ResolveDesync to choose its
        /// action.
        /// </summary>
        private DesyncReason DesyncReason;
        /// <summary>
        /// The remote entity from the latest Sync call. It is null when nothing was passed or the
        /// argument was not a FileEntity.
        /// </summary>
        private FileEntity m_remoteFile;

        #endregion

        #region abstracts properties
        public abstract string Identifier { get; }
        public abstract bool IsDeleted { get; set; }
        public abstract bool IsModified { get; set; }
        public abstract string Type { get; }
        public abstract FileEntity RemoteCloudFile { get; set; }

        #endregion

        #region abstract methods
        public abstract Task Upload();
        public abstract Task Download(FileEntity remote);
        public abstract Task DeleteLocal();

        #endregion

        /// <summary>
        /// Calls DownloadFile until it returns a non-null path, and waits 3000 to 4999 ms after
        /// every attempt, including the successful one. The retry count only triggers a console
        /// message. The loop has no exit other than a non-null path, so a download that keeps
        /// returning null repeats indefinitely.
        /// </summary>
        protected async Task<string> InnerDownload(FileEntity remote)
        {
            var retry = 0;
            string path;
            do
            {
                retry++;
                // From the sixth attempt onward, each pass prints the message before trying again.
                if (retry > 5)
                {
                    Console.WriteLine("Too many retry..");
                }
                path = await OemClient.Istance.DownloadFile(remote.FileId);
                await Task.Delay(m_randomDownloadTimeout.Next(3000, 5000));
            } while (path == null);

            return path;
        }

        #region public methods
        /// <summary>
        /// Deletes the entity recorded in RemoteCloudFile, not the one passed to the last Sync.
        /// </summary>
        public virtual async Task DeleteRemote()
        {
            await OemClient.Istance.DeleteFile(RemoteCloudFile.FileId);
        }
        
        #endregion

        #region events
        public event EventHandler OnSyncStarted;
        public event EventHandler OnSyncCompleted;
        public event EventHandler OnDesyncResolved;
        public event EventHandler OnDesync;

        #endregion
        public abstract string DesyncDescription { get; }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe failures. An exception is
        /// only written to the console, and OnDesyncResolved is then not raised. A reason or
        /// ResolveType outside the handled cases does nothing, yet the event is still raised.
        /// </summary>
        public virtual async void ResolveDesync(ResolveType type)
        {
            try
            {
            // Read takes the remote version over the local edits, and Write pushes the local edits
            // over the remote.
            if (this.DesyncReason == DesyncReason.BothModified)
            {
                switch (type)
                {
                    case ResolveType.Read:
                        await this.Download(m_remoteFile);
                        break;
                    case ResolveType.Write:
                        await this.Upload();
                        break;
                    default:
                        break;
                }
            }
            else if (this.DesyncReason == DesyncReason.LocalDeleteRemoteModified)
            {
                // Read restores the remote copy that was changed remotely, and Write confirms the
                // local deletion on both sides.
                switch (type)
                {
                    case ResolveType.Read:
                        await this.Download(m_remoteFile);
                        break;
                    case ResolveType.Write:
                        await this.DeleteLocal();
                        await this.DeleteRemote();
                        break;
                    default:
                        break;
                }
            }
            else if (this.DesyncReason == DesyncReason.RemoteDeletedLocalModified)
            {
                // Read accepts the remote deletion by deleting the local file, and Write
                // re-uploads the local edits.
                switch (type)
                {
                    case ResolveType.Read:
                        await this.DeleteLocal();
                        break;
                    case ResolveType.Write:
                        await this.Upload();
                        break;
                    default:
                        break;
                }
            }
            OnDesyncResolved?.Invoke(this, default);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// The argument is cast with "as", so any non-FileEntity value is treated like no remote at
        /// all and leads to an upload. For example, with a local revision of 3, a remote revision
        /// of 4, IsModified true, IsDeleted false and a remote status that is not Deleted, the
        /// reason becomes BothModified and OnDesync is raised, but OnSyncCompleted is not. A local
        /// revision greater than the remote one throws, so OnSyncCompleted is not raised either.
        /// </summary>
        public async Task Sync(object remote = null)
        {
            OnSyncStarted?.Invoke(this, default);
            this.m_remoteFile = remote as FileEntity;
            if (m_remoteFile != null)
            {
                // Remote file exist
                if (this.RemoteCloudFile == null)
                {
                    // local file does't exist and remote exists
                    if (this.m_remoteFile.Status == Status.Deleted)
                    {
                        // If the remote status is not Deleted, nothing is transferred here and the
                        // sync still completes.
                        await this.Upload();
                    }
                    // else the file still does not exitst in both
                }
                else if (this.RemoteCloudFile.Revision == this.m_remoteFile.Revision)
                {
                    // Both files have the same revision
                    if (this.IsModified)
                    {
                        // remote same revision local modified
                        if (this.IsDeleted)
                        {
                            // the remote has to be deleted because i deleted the file
                            await this.DeleteLocal();
                            // The local copy is removed first, and only then the remote one
                            // through RemoteCloudFile's FileId.
                            await this.DeleteRemote();
                        }
                        else
                        {
                            await this.Upload();
                        }
                    }
                    else
                    {
                        // local not modified
                        if (this.m_remoteFile.Status == Status.Deleted)
                        {
                            await this.DeleteLocal();
                        }
                        //else the file is the same on the local and on the remote
                    }
                }
                else if (this.RemoteCloudFile.Revision < this.m_remoteFile.Revision)
                {
                    // The remote is a new revision
                    if (this.IsModified)
                    {
                        // my local is diffenrent from the cloud, we are two branches
                        if (IsDeleted)
                        {
                            // the local has to be deleted
                            //local is deleted :
                            // remote not deleted : the local has to be deleted and the remote too
                            // remote deleted: local deleted
                            // |==============================================|
                            // |  Local   |  Remote  |  Have to do              |
                            // |==============================================|
                            // |  Deleted | Modified | Delete local and remote  |
                            // |==============================================|
                            // |  Deleted | Deleted  | Delete local             |
                            // |==============================================|
                            if (m_remoteFile.Status == Status.Deleted)
                            {
                                await this.DeleteLocal();
                            }
                            else
                            {
                                // The early return skips Completed, so the file stays pending
                                // until ResolveDesync is called.
                                DesyncReason = DesyncReason.LocalDeleteRemoteModified;
                                Desync();
                                return;
                            }
                        }
                        else
                        {
                            if (this.m_remoteFile.Status == Status.Deleted)
                            {
                                DesyncReason = DesyncReason.RemoteDeletedLocalModified;
                                Desync();
                                return;
                            }
                            else
                            {
                                DesyncReason = DesyncReason.BothModified;
                                Desync();
                                return;
                            }
                            // local not deleted
                            // remote not deleted: fire user dialog to chose track 
                            // remote deleted: fire user dialog to chose if actually delete file
                            // |=========================================================================|
                            // |  Local       |  Remote  | Have to do                                    |
                            // |=========================================================================|
                            // |  Modified    | Modified | Fire user dialog to chose the right branch    |
                            // |==============================================|
                            // |  Modified    | Deleted  | Fire user dialog to mantain or delete local   |
                            // |=========================================================================|
                        }
                    }
                    else
                    {
                        // The remote is newer and the local copy is unchanged, so Download is
                        // called whatever the remote status is, including Deleted.
                        await this.Download(this.m_remoteFile);
                    }
                }
                else
                {
                    // That's so bad
                    throw new Exception("User has hacked this custom model");
                }
            }
            else
            {
                // Without a remote entity, the local file is pushed as new.
                await this.Upload();
            }
            // Reached on every path except the desync returns and the thrown exception.
            Completed();
        }

        private void Desync()
        {
            OnDesync?.Invoke(this, default);
        }

        private void Completed()
        {
            OnSyncCompleted?.Invoke(this, default);
        }


        /// <summary>
        /// Makes at most three attempts and waits 500 ms after each failure, including the last.
        /// The result is that of the final attempt. For example, two failures and then a success
        /// cost two 500 ms waits and return true.
        /// </summary>
        protected async Task<bool> DeleteFileWithRetry(string path)
        {
            var tries = 3;
            bool deleted;
            do
            {
                // We can't delete the file in that case cause
                // is the only one offline
                deleted = DalroVio.IO.File.TryDelete(path);
                if (!deleted)
                    await Task.Delay(500); // half a scond delay

                // Stops as soon as an attempt succeeds, so a first-try success returns without any
                // delay.
                if (deleted) break;
            } while (--tries > 0);

            return deleted;
        }

    }
}
