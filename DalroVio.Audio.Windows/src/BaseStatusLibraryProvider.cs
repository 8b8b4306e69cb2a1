namespace DalroVio.Audio.Windows
{
    using Diagnostics.Logging;
    using DalroVio.Extensions;
    using MVVM.Interfaces;
    using System;
    using System.Data;
    using System.Threading;

    /// <summary>
    /// Base <see cref="IProvideStatusLibrary{T}"/> providing status library integration methods.
    /// </summary>
    public abstract class BaseStatusLibraryProvider<T> : IProvideStatusLibrary<T>, IProvideStatusLibrary
    {
        /// <summary>
        /// Creates a custom libray
        /// </summary>
        /// <param name="table">The resulting table</param>
        protected abstract void CreateSpeakersLibrary(DataTable table);

        /// <summary>
        /// Inits inherited class
        /// </summary>
        protected abstract void InnerInit();

        /// <summary>
        /// Removed the status from the library
        /// </summary>
        /// <param name="key">Library key of the status to remove</param>
        protected abstract void RemoveStatus(string key);

        /// <inheritdoc/>
        public DataTable StatusLibrary { get; private set; }

        /// <inheritdoc/>
        public ILogWriterManager LogManager { get; set; }

        /// <summary>
        /// Create library
        /// </summary>
        protected void CreateSpeakersLibrary()
        {
            // Replaces any existing table, discarding all rows it held.
            TraceExecution("Creating speaker library", LogMessageType.DebugSdk);
            StatusLibrary = new DataTable();
            CreateSpeakersLibrary(StatusLibrary);
        }

        /// <summary>
        /// Trace execution
        /// </summary>
        /// <param name="message">Message to trace</param>
        /// <param name="type">Trace message type</param>
        protected void TraceExecution(string message, LogMessageType type = LogMessageType.DebugSdk)
        {
            // Tracing is silently skipped until a log manager is assigned.
            if (LogManager != null)
                LogManager.Write(type, GetType().Name + ": " + message);
        }

        #region Protected Fields

        /// <summary>
        /// Represents the lock object of the library table to ensure thread safety
        /// </summary>
        protected readonly object StatusLibraryLock = new object();

        #endregion

        #region IProvideStatusLibrary Implementation

        /// <inheritdoc/>
        public abstract void RefreshLibrary();

        /// <inheritdoc/>
        public abstract void OpenLibrary();

        /// <inheritdoc/>
        public abstract bool TryLoadFile(string filePath, bool overwrite);

        /// <inheritdoc/>
        public void Init()
        {
            // Order matters: the table must exist before subclass init, and both before the
            // background load.
            TraceExecution("Init", LogMessageType.DebugSdk);
            CreateSpeakersLibrary();
            InnerInit();
            // The first load runs on a separate thread, so Init returns before the library is
            // filled.
            var speakerLoadThread = new Thread(RefreshLibrary);
            speakerLoadThread.Start();
        }

        #endregion

        #region IProvideStatusLibrary<T> Implementation

        /// <inheritdoc/>
        public abstract bool AddStatus(T status, bool overwrite, out string filePath);

        /// <inheritdoc cref="IProvideStatusLibrary.AddStatus(object, bool, out string)"/>
        public bool AddStatus(object status, bool overwrite, out string filePath)
        {
            // Objects of another type are rejected with an empty path rather than an exception.
            if (status is T)
                return AddStatus((T)status, overwrite, out filePath);

            filePath = string.Empty;
            return false;
        }

        /// <inheritdoc/>
        public abstract void RemoveStatus(T status);

        /// <inheritdoc cref="IProvideStatusLibrary{IStatus}.RemoveStatus"/>
        public void RemoveStatus(object status)
        {
            // A string is taken as a library key; any other type is ignored.
            if (status is T)
                RemoveStatus((T)status);
            else if (status is string)
                RemoveStatus(status.ToString());
        }

        /// <inheritdoc/>
        public abstract bool CanRemoveStatus(T status);

        /// <summary>
        /// Whether the status stored under the library key can be removed.
        /// </summary>
        /// <param name="key">Library key of the status</param>
        protected abstract bool CanRemoveStatus(string key);

        /// <inheritdoc cref="IProvideStatusLibrary.CanRemoveStatus(object)"/>
        public bool CanRemoveStatus(object status)
        {
            // Same reading as RemoveStatus(object): a string is taken as a library key; any other
            // type cannot be removed.
            if (status is T)
                return CanRemoveStatus((T)status);
            else if (status is string)
                return CanRemoveStatus(status.ToString());

            return false;
        }

        /// <inheritdoc/>
        public abstract bool GetDefaultStatus(int ways, out T status);

        /// <inheritdoc />
        public bool GetDefaultStatus(int ways, out object status)
        {
            if (GetDefaultStatus(ways, out T tstatus))
            {
                status = tstatus;
                return true;
            }
            // On failure the out value is whatever the typed overload produced, boxed.
            status = tstatus;
            return false;
        }

        /// <inheritdoc />
        public DataTable SafeCopyStatusLibrary()
        {
            lock (StatusLibraryLock)
            {
                // Callers get a snapshot copy, so later changes to the live table do not affect
                // it.
                return StatusLibrary.Copy();
            }
        }

        /// <inheritdoc />
        public bool SafeRowAdd(DataRow row)
        {
            // Add failures such as a duplicate key are logged and reported as false instead of
            // thrown.
            try
            {
                lock (StatusLibraryLock)
                {
                    StatusLibrary.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                TraceExecution(ex.GetLogMessage("Exception on safe row add"), LogMessageType.DebugSdk);
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public void SafeRowRemove(DataRow row)
        {
            lock (StatusLibraryLock)
            {
                // Unlike SafeRowAdd, exceptions here reach the caller.
                StatusLibrary.Rows.Remove(row);
            }
        }

        #endregion
    }
}
