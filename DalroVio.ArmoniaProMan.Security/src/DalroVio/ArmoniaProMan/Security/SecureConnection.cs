/*
 * Runs remote shell commands and uploads files over SSH to one host, using a new client for each
 * attempt. A timeout leads to another attempt, up to three in all. Commands run on the caller's
 * thread and return output and error text through out parameters. Uploads run on a thread-pool
 * thread and report their outcome through events. The three events keep their handlers in private
 * delegate fields that are updated with lock-free compare-and-swap, and the upload code reads
 * those fields to raise progress, completion or error. Connection settings come from the subclass
 * at construction and are shared by every call.
 */
using System;
using System.IO;
using System.Threading;
using JetBrains.Annotations;
using DalroVio.Extensions;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace DalroVio.ArmoniaProMan.Security;

public abstract class SecureConnection
{
    public string IpConnected => _connectionInfo.Host;

    private readonly ConnectionInfo _connectionInfo;

    public delegate void SshErrorHandler(SecureConnection obj, ExceptionEventArgs e);

    public delegate void ScpErrorHandler(SecureConnection obj, ExceptionEventArgs e);

    public delegate void ScpUploadProgressHandler(SecureConnection obj, ScpUploadEventArgs e);

    public delegate void ScpUploadCompletedHandler(SecureConnection obj, ScpUploadCompletedEventArgs e);

    /// <summary>
    /// Backing delegates for the events below; each is null while no handler is attached, and the
    /// code that raises them checks for that with ?.
    /// </summary>
    [CanBeNull] private ScpUploadProgressHandler _scpUploadProgress;
    [CanBeNull] private ScpUploadCompletedHandler _scpUploadCompleted;

    [CanBeNull] private ScpErrorHandler _scpErrorOccurred;

    [CanBeNull]
    public event ScpErrorHandler ScpErrorOccurred
    {
        add
        {
            // Lock-free add: combine the value into a snapshot and publish the result only if the
            // field still holds that snapshot. If another thread changed the field in the
            // meantime, CompareExchange returns the newer delegate and the loop retries from it.
            ScpErrorHandler handler = _scpErrorOccurred;
            ScpErrorHandler comparand;
            do
            {
                comparand = handler;
                ScpErrorHandler newHandler = (ScpErrorHandler)Delegate.Combine(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpErrorOccurred, newHandler, comparand);
            } while (handler != comparand);
        }
        remove
        {
            // Same compare-and-swap loop as add, but removing the handler; removing one that is
            // not attached leaves the list as it was.
            ScpErrorHandler handler = _scpErrorOccurred;
            ScpErrorHandler comparand;
            do
            {
                comparand = handler;
                ScpErrorHandler newHandler = (ScpErrorHandler)Delegate.Remove(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpErrorOccurred, newHandler, comparand);
            } while (handler != comparand);
        }
    }

    [CanBeNull]
    public event ScpUploadCompletedHandler ScpUploadCompleted
    {
        add
        {
            // Same compare-and-swap pattern as the error event's accessors.
            ScpUploadCompletedHandler handler = _scpUploadCompleted;
            ScpUploadCompletedHandler comparand;
            do
            {
                comparand = handler;
                ScpUploadCompletedHandler newHandler = (ScpUploadCompletedHandler)Delegate.Combine(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpUploadCompleted, newHandler, comparand);
            } while (handler != comparand);
        }
        remove
        {
            ScpUploadCompletedHandler handler = _scpUploadCompleted;
            ScpUploadCompletedHandler comparand;
            do
            {
                comparand = handler;
                ScpUploadCompletedHandler newHandler = (ScpUploadCompletedHandler)Delegate.Remove(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpUploadCompleted, newHandler, comparand);
            } while (handler != comparand);
        }
    }

    [CanBeNull]
    public event ScpUploadProgressHandler ScpUploadProgress
    {
        add
        {
            // Same compare-and-swap pattern as the other two events.
            ScpUploadProgressHandler handler = _scpUploadProgress;
            ScpUploadProgressHandler comparand;
            do
            {
                comparand = handler;
                ScpUploadProgressHandler newHandler = (ScpUploadProgressHandler)Delegate.Combine(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpUploadProgress, newHandler, comparand);
            } while (handler != comparand);
        }
        remove
        {
            ScpUploadProgressHandler handler = _scpUploadProgress;
            ScpUploadProgressHandler comparand;
            do
            {
                comparand = handler;
                ScpUploadProgressHandler newHandler = (ScpUploadProgressHandler)Delegate.Remove(comparand, value);
                handler = Interlocked.CompareExchange(ref _scpUploadProgress, newHandler, comparand);
            } while (handler != comparand);
        }
    }

    /// <summary>
    /// Set on the upload worker thread right after each connect, before the upload runs, so it can
    /// name a file whose upload later failed.
    /// </summary>
    [CanBeNull]
    public string LastFileUploaded
    {
        get;
        private set;
    }

    protected SecureConnection(ConnectionInfo connectionInfo)
    {
        _connectionInfo = connectionInfo;
    }

    /// <summary>
    /// Forwards SSH.NET upload progress to ScpUploadProgress subscribers, passing this connection
    /// rather than the client as the sender; it runs on the upload worker thread.
    /// </summary>
    protected void scpClient_Uploading([CanBeNull] object sender, ScpUploadEventArgs e)
    {
        _scpUploadProgress?.Invoke(this, e);
    }

    /// <summary>
    /// Discards the output and error text and returns only the success flag.
    /// </summary>
    public bool SendCommand(string command)
    {
        string result;
        string error;
        return SendCommand(command, out result, out error);
    }

    /// <summary>
    /// Makes up to three attempts, but only a timeout leads to another; a completed run or any
    /// other exception ends the loop. Any text on standard error marks the run as failed, even when
    /// output was also produced. Example: timeout, timeout, then a clean run returns true with the
    /// third run's output.
    /// </summary>
    public bool SendCommand(string command, out string result, out string error)
    {
        result = string.Empty;
        error = string.Empty;
        bool success = true;
        for (int i = 0; i < 3; i++)
        {
            bool retry = false;
            SshClient sshClient = null;
            try
            {
                // Reset on each attempt so that a failure and message left by an earlier timeout
                // do not survive a later clean run.
                error = string.Empty;
                success = true;
                sshClient = new SshClient(_connectionInfo);
                sshClient.Connect();
                SshCommand sshCommand = sshClient.CreateCommand(command);
                sshCommand.Execute();
                // Only stderr text decides failure; the exit status is not checked.
                if (sshCommand.Error != string.Empty)
                {
                    success = false;
                    error = sshCommand.Error;
                }

                // Holds the output of the last run that completed; when a run throws, it keeps the
                // earlier value, which may be empty.
                result = sshCommand.Result;
                sshClient.Disconnect();
            }
            catch (SshOperationTimeoutException timeout)
            {
                retry = true;
                success = false;
                error = timeout.GetLogMessage(null);
            }
            catch (Exception ex)
            {
                success = false;
                error = ex.GetLogMessage(null);
            }
            finally
            {
                // Runs on every path, including when Connect throws.
                sshClient?.Dispose();
            }

            if (!retry)
            {
                break;
            }
        }

        return success;
    }

    /// <summary>
    /// Returns at once and runs the upload on a thread-pool thread. When the upload ends, either
    /// ScpErrorOccurred or ScpUploadCompleted is raised on that thread, so handlers must be
    /// attached before the call.
    /// </summary>
    public void SendFileAsync(string sourceFilename, string destinationFilename)
    {
        ThreadPool.QueueUserWorkItem(delegate
        {
            Exception lastError = null;
            // Same retry rule as SendCommand: only SshOperationTimeoutException leads to another
            // attempt, up to three.
            for (int i = 0; i < 3; i++)
            {
                ScpClient scpClient = null;
                bool retry = false;
                try
                {
                    scpClient = new ScpClient(_connectionInfo);
                    // Attached to each new client and detached in finally, so progress stops once
                    // that client is disposed.
                    scpClient.Uploading += scpClient_Uploading;
                    scpClient.Connect();
                    LastFileUploaded = destinationFilename;
                    // A 30-second limit on the upload; a timeout exception from it triggers
                    // another attempt.
                    scpClient.OperationTimeout = TimeSpan.FromSeconds(30.0);
                    scpClient.Upload(new FileInfo(sourceFilename), destinationFilename);
                    scpClient.Disconnect();
                    // Cleared so that a success after earlier timeouts reports completion instead
                    // of the old error.
                    lastError = null;
                }
                catch (SshOperationTimeoutException timeout)
                {
                    lastError = timeout;
                    retry = true;
                }
                catch (Exception ex)
                {
                    lastError = ex;
                }
                finally
                {
                    if (scpClient != null)
                    {
                        scpClient.Uploading -= scpClient_Uploading;
                        scpClient.Dispose();
                    }
                }

                if (!retry)
                {
                    break;
                }
            }

            // After three timeouts, lastError holds the last timeout exception.
            if (lastError != null)
            {
                // The handler field is read once through ?., so nothing is raised when no handler
                // is attached.
                _scpErrorOccurred?.Invoke(this, new ExceptionEventArgs(lastError));
            }
            else
            {
                // Reports the same paths the caller passed in; the destination matches
                // LastFileUploaded.
                _scpUploadCompleted?.Invoke(this, new ScpUploadCompletedEventArgs(sourceFilename, destinationFilename));   
            }
        });
    }
}
