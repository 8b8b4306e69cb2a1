namespace DalroVio.BaseImplementations;

/// <summary>
/// The base class for the disposable objects
/// </summary>
[Serializable]
public abstract class DisposableBase : IDisposable
{
    /// <summary>
    /// Is object disposed
    /// </summary>
    protected bool Disposed { get; private set; }

    /// <summary>
    /// Is the object executing dispose
    /// </summary>
    protected bool Disposing { get; private set; }

    /// <summary>
    /// Shared by Dispose (disposing = true) and the finalizer (false). Managed cleanup runs only on
    /// an explicit Dispose.
    /// </summary>
    private void dispose(bool disposing)
    {
        //doesn't use lock because multiple object when calling this
        //method should be smart enough to wait for object to know

        if (Disposed)
            return;
        // Stops re-entry when a cleanup hook calls Dispose again.
        if (Disposing)
            return;
        Disposing = true;

        BeforeDispose();

        if (disposing)
        {
            DisposeManagedResources();
        }

        DisposeUnmanagedResources();
        // Disposed is set before AfterDispose. Disposing is never reset, so IsDisposedOrDisposing
        // stays true from then on.
        Disposed = true;
        AfterDispose();
    }


    /// <summary>
    /// Override to run methods after dispose
    /// </summary>
    protected virtual void AfterDispose()
    {
    }

    /// <summary>
    /// Override to run methods before dispose
    /// </summary>
    protected virtual void BeforeDispose()
    {
    }

    /// <summary>
    /// Dispose managed items
    /// </summary>
    protected virtual void DisposeManagedResources()
    {
    }

    /// <summary>
    /// Dispose unmanaged items
    /// </summary>
    protected virtual void DisposeUnmanagedResources()
    {
    }

    /// <summary>
    /// Determines whether this instance is disposed or disposing.
    /// </summary>
    public bool IsDisposedOrDisposing()
    {
        return Disposing || Disposed;
    }

    #region Implementation of IDisposable

    /// <summary>
    /// Finalizes an instance of the <see cref="DisposableBase"/> class.
    /// </summary>
    ~DisposableBase()
    {
        // Passes false because objects this instance references may already have been finalized.
        dispose(false);
    }

    /// <summary>
    /// Disposes this instance.
    /// </summary>
    public void Dispose()
    {
        dispose(true);
        // Cleanup is already done, so the finalizer is suppressed and dispose is not run twice.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The form derived finalizers call: false from a finalizer, true from an explicit dispose.
    /// </summary>
    protected void Dispose(bool disposing)
    {
        dispose(disposing);
    }

    #endregion
}
