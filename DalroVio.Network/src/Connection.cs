/*
 * Sends outgoing messages over one link and matches the responses that come back to the requests
 * they answer. Send transmits straight away when nothing is queued and the link is not blocked.
 * Otherwise it places the message in a priority queue. Every request sent is recorded with a
 * deadline in a list kept sorted by that deadline. On half-duplex links, a pending request blocks
 * further direct sends. A single one-shot timer is re-armed after each change: for the earliest
 * request deadline, or almost at once when messages are queued. On each tick it expires requests,
 * queues retries and drains the queue. Disposal fails everything still pending and
 * force-disconnects the link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DalroVio.Collections;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network.Abstraction;
using DalroVio.Network.EventArguments;
using DalroVio.Network.Interfaces;
using DalroVio.Network.Messages;
using DalroVio.BaseImplementations;

using Link = DalroVio.Network.Abstraction.Link;

namespace DalroVio.Network
{
    internal sealed class Connection : DisposableBase
    {
        #region Private Constants

        /// <summary>
        /// Both values go to the pending-message queue when it is created. A queued message waiting
        /// longer than 10 000 ms is handled by the queue under the AgePenalty strategy.
        /// </summary>
        private const int STARVATION_THRESHOLD_MILLISECONDS = 10000;
        private const StarvationResolutionStrategy STARVATION_RESOLUTION_STRATEGY = StarvationResolutionStrategy.AgePenalty;

        #endregion

        #region Class SendingEntry

        /// <summary>
        /// A message waiting in the pending queue, with everything InnerSend needs to send it
        /// later. AvailableRetries is -1 for a first attempt, which makes InnerSend use the
        /// request's MaxRetries. A retry queued by the timer carries an explicit count instead.
        /// </summary>
        private class SendingEntry
        {
            private readonly int m_AvailableRetries;

            private readonly int m_CurrentPriority;

            private readonly bool m_Force;

            private readonly OutgoingMessage m_Message;

            private readonly RemoteEntity m_RemoteEntity;
            
            public bool Force
            {
                get { return m_Force; }
            }
            
            public RemoteEntity RemoteEntity
            {
                get { return m_RemoteEntity; }
            }
            
            public OutgoingMessage Message
            {
                get { return m_Message; }
            }

            /// <summary>
            /// Available retries count 
            /// </summary>
            public int AvailableRetries
            {
                get { return m_AvailableRetries; }
            }

            public int CurrentPriority
            {
                get { return m_CurrentPriority; }
            }

            public SendingEntry(RemoteEntity entity, OutgoingMessage message, int currentPriority, int availableRetries, bool force)
            {
                m_RemoteEntity = entity;
                m_Message = message;
                m_Force = force;
                m_CurrentPriority = currentPriority;
                m_AvailableRetries = availableRetries;
            }

            public override string ToString()
            {
                return $"[{m_RemoteEntity}] {m_Message}";
            }
        }
        #endregion

        #region Class TimeoutEntry

        /// <summary>
        /// A request that has been sent and is waiting for its response. It keeps the priority,
        /// retry count and force flag, so the timer can queue a retry built the same way.
        /// </summary>
        private class TimeoutEntry : IComparable<TimeoutEntry>
        {
            private readonly int m_AvailableRetries;

            private readonly int m_CurrentPriority;

            private readonly DateTime m_Deadline;

            private readonly bool m_Force;

            private readonly RemoteEntity m_RemoteEntity;

            private readonly RequestMessage m_Request;
            
            public bool Force
            {
                get { return m_Force; }
            }
            
            public RequestMessage Request
            {
                get { return m_Request; }
            }
            
            public RemoteEntity RemoteEntity
            {
                get { return m_RemoteEntity; }
            }
            
            public DateTime Deadline
            {
                get { return m_Deadline; }
            }

            /// <summary>
            /// Available retries count 
            /// </summary>
            public int AvailableRetries
            {
                get { return m_AvailableRetries; }
            }

            public int CurrentPriority
            {
                get { return m_CurrentPriority; }
            }

            public TimeoutEntry(RemoteEntity entity, RequestMessage request, TimeSpan timeout, int currentPriority, int availableRetries, bool force)
            {
                m_Force = force;
                m_Request = request;
                m_RemoteEntity = entity;
                // The deadline is fixed when the entry is created. With a 500 ms timeout created
                // at 12:00:00.123, it is 12:00:00.623.
                m_Deadline = DateTime.Now.RoundToMilliseconds() + timeout;
                m_CurrentPriority = currentPriority;
                m_AvailableRetries = availableRetries;
            }
            #region Interface: IComparable<TimeoutEntry>

            /// <summary>
            /// Entries are ordered by deadline. Comparing with null returns 1, so null sorts before
            /// any entry. The list is sorted after each InnerSend so that index 0 holds the
            /// earliest deadline.
            /// </summary>
            public int CompareTo(TimeoutEntry other)
            {
                if (other == null) return 1;
                return Comparer<DateTime>.Default.Compare(m_Deadline, other.m_Deadline);
            }

            #endregion

            public override string ToString()
            {
                return $"[{m_RemoteEntity}] {m_Request} ({m_Deadline})";
            }
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Set to null during disposal. InnerSend and the timer read it into a local and stop when
        /// it is null.
        /// </summary>
        private CommunicationManager m_Manager;
        /// <summary>
        /// One-shot timer: it is armed only through UpdateTimer and stopped or disposed during
        /// teardown.
        /// </summary>
        private Timer m_TimeoutTimer;

        /// <summary>
        /// Messages waiting to be sent. Access is guarded by locking the queue itself.
        /// </summary>
        private readonly TimeAwarePrioritizedQueue<SendingEntry> m_PendingMessages;
        /// <summary>
        /// Sent requests still awaiting a response. Access is guarded by locking the list, and
        /// UpdateTimer is called under the same lock.
        /// </summary>
        private readonly List<TimeoutEntry> m_PendingRequests;
        /// <summary>
        /// Makes incoming message handling in _OnMessageReceived run one message at a time.
        /// </summary>
        private readonly object m_ReceiveSyncRoot = new object();
        /// <summary>
        /// Held around the direct-or-queue decision in Send and around each dequeue-and-send in the
        /// timer. A new message therefore cannot overtake queued ones while the queue is being
        /// drained.
        /// </summary>
        private readonly object m_SendSyncRoot = new object();

        private Link m_Link;
        /// <summary>
        /// True while a request is outstanding on a half-duplex link. It is volatile because Send
        /// reads it without holding the request lock.
        /// </summary>
        private volatile bool m_IsBlocked;

        #endregion

        #region Public Properties

        /// <summary>
        /// Raised again here with this connection as the sender, each time the link reports a
        /// busy-status change.
        /// </summary>
        public event LinkBusyStatusChangedEventHandler LinkBusyStatusChanged;

        public Link Link
        {
            get
            {
                return m_Link;
            }
        }

        public int PendingMessages
        {
            get
            {
                return m_PendingMessages.Count;
            }
        }

        public int PendingRequests
        {
            get
            {
                return m_PendingRequests.Count;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The priorities count sizes the pending queue. The timer is created disabled and is first
        /// armed by UpdateTimer.
        /// </summary>
        public Connection(CommunicationManager manager, Link link, int priorities)
        {
            if (manager == null)
            {
                throw new ArgumentNullException(nameof(manager));
            }

            if (link == null)
            {
                throw new ArgumentNullException(nameof(link));
            }

            m_Manager = manager;
            m_Link = link;
            m_Link.LinkBusyStatusChanged += m_Link_LinkBusyStatusChanged;

            m_PendingMessages = new TimeAwarePrioritizedQueue<SendingEntry>(
                                                           priorities,
                                                           TimeSpan.FromMilliseconds(STARVATION_THRESHOLD_MILLISECONDS),
                                                           STARVATION_RESOLUTION_STRATEGY);

            m_PendingRequests = new List<TimeoutEntry>();
            m_TimeoutTimer = new Timer(OnTimerTimeout,
                                       null,
                                       Timeout.Infinite, // Disable timer for now.
                                       Timeout.Infinite);

            m_IsBlocked = false;
        }

        #endregion
        
        #region EventHandlers

        /// <summary>
        /// What to do when a event happens to a Link of this Connection
        /// </summary>
        private void m_Link_LinkBusyStatusChanged(object sender, LinkBusyStatusEventArgs eventArgs)
        {
            LinkBusyStatusChanged?.Invoke(this, eventArgs);
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Sends with no target entity. InnerSend then skips the connected-entity check.
        /// </summary>
        public bool? Send(OutgoingMessage message)
        {
            return Send(null, message);
        }
        
        public bool? Send(RemoteEntity entity, OutgoingMessage message)
        {
            return Send(entity, message, false);
        }

        /// <summary>
        /// Returns the result of InnerSend when the message went out directly. Returns null when
        /// the message was queued for the timer to send later, and false when the connection is
        /// disposed.
        /// </summary>
        public bool? Send(RemoteEntity entity, OutgoingMessage message, bool force)
        {
            if (!IsDisposedOrDisposing())
            {
                lock (m_SendSyncRoot)
                {
                    #region Send directly
                    // A direct send is allowed only when no request blocks the link and nothing is
                    // already queued, so queued messages keep their order.
                    if (!m_IsBlocked && m_PendingMessages.Count == 0)
                    {
                        return InnerSend(entity, message, force, message.Priority, -1);
                    }
                    #endregion

                    #region Put message in queue
                    // A queued message gets one more than its own priority. A message with
                    // priority 2 is queued at 3. Int32.MaxValue is left as it is to avoid
                    // overflow.
                    int priority = message.Priority;
                    if (priority < Int32.MaxValue)
                    {
                        priority++;
                    }

                    lock (m_PendingMessages)
                    {
                        m_PendingMessages.Enqueue(priority,
                                                  new SendingEntry(entity,
                                                                   message,
                                                                   priority,
                                                                   -1,
                                                                   force));
                    }

                    // The trace is skipped for meter messages, whether marked by type or by the
                    // IsMeterMessage flag.
                    if (LogManager.Allows(LogMessageType.NetworkTrace) &&
                       !(message is IMeterMessage) &&
                        (!(message is ICanBeMeterMessage) || !((ICanBeMeterMessage)message).IsMeterMessage))
                    {
                        LogManager.WriteNetworkTrace($"Connection {m_Link?.UniqueId}: message '{message}' queued for sending because the " +
                            $"connection is blocked or there are pending messages right now"
                        );
                    }

                    return null;
                    #endregion
                }
            }

            LogManager.WriteWarning($"Can't send message '{message}' because the connection is disposed");
            return false;
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// A request that needs timeout discovery always keeps its own timeout. A broadcast request
        /// (no entity) on a dedicated-link manager waits only 10 ms. Any other request uses its own
        /// Timeout.
        /// </summary>
        private TimeSpan getRequestTimeout(RemoteEntity entity, RequestMessage request)
        {
            if (request is IRequireTimeoutDiscoveryRequest)
            {
                return request.Timeout;
            }
            else if (entity == null && m_Link?.Manager.LinksKind == LinkKind.Dedicated)
            {
                return TimeSpan.FromMilliseconds(10);
            }
            else
            {
                return request.Timeout;
            }
        }

        /// <summary>
        /// Encodes and sends one message and reports the outcome to the manager. A request is
        /// recorded as pending before it is sent, so a response that arrives quickly still finds
        /// its entry. The method returns false when the connection is disposed, the link or its
        /// manager is null, the message was rejected, the entity is not eligible, or the link
        /// manager's send fails. Every path that has a link re-sorts the requests and re-arms the
        /// timer.
        /// </summary>
        private bool InnerSend(RemoteEntity entity, OutgoingMessage message, bool force, int currentPriority, int availableRetries)
        {
            bool success = false;

            CommunicationManager manager = m_Manager;
            Link link = m_Link;
            LinkManager linkManager = link?.Manager;

            if (!IsDisposedOrDisposing() && manager != null)
            {
                if (link != null && linkManager != null)
                {
                    //If it's forced, or no entity. Or if it's connected, and the message was created after the entity was disconnected.
                    if (message.RejectReason != null)
                    {
                        // A rejected message is not sent, and the manager is told the send failed.
                        LogManager.WriteWarning($"Connection {m_Link?.UniqueId}: InnerSend Message {message} not send [rejected: {message.RejectReason}]");
                    }
                    else if (force || entity == null||(entity.IsConnected && message.CreationTime > entity.LastDisconnected))
                    {
                        // Reached when the message is forced, has no entity, or targets a
                        // connected entity and was created after that entity's last disconnection.
                        byte[] data;
                        if (message is IRequireLinkManagerMessage handleable)
                        {
                            // The link manager supplies its details before Encode, so the encoded
                            // bytes include them.
                            handleable.GetInfosFromLinkManager(linkManager);
                        }
                        data = message.Encode();

                        if (message is RequestMessage request)
                        {
                            TimeoutEntry timeout;
                            lock (m_PendingRequests)
                            {

                                // An availableRetries of -1 marks a first send. The entry then
                                // takes request.MaxRetries. A retry passes its remaining count
                                // instead.
                                timeout = new TimeoutEntry(entity, request, getRequestTimeout(entity, request),
                                    currentPriority, availableRetries == -1 ? request.MaxRetries : availableRetries, force);

                                m_PendingRequests.Add(timeout);
                                // On half-duplex links this blocks direct sends until the request
                                // is answered or times out.
                                m_IsBlocked = IsBlockNeeded();
                            }

                            success = linkManager.Send(link, data, 0, data.Length, request.Timeout, message);

                            if (!success)
                            {
                                lock (m_PendingRequests)
                                {
                                    m_IsBlocked = false;
                                    // A failed send leaves no response to wait for, so the entry
                                    // is removed and the link is unblocked.
                                    m_PendingRequests.Remove(timeout);
                                }
                            }
                        }
                        else
                        {
                            // Messages that are not requests have no response deadline, so they
                            // are passed TimeSpan.MaxValue.
                            success = linkManager.Send(link, data, 0, data.Length, TimeSpan.MaxValue, message);
                        }
                    }
                    else
                    {
                        // The message was created before the entity's last disconnection, or the
                        // entity is not connected. It is dropped and reported as a failed send.
                        LogManager.WriteWarning($"Connection {m_Link?.UniqueId}: InnerSend Message {message} not send [created before disconnection]");
                    }

                    lock (m_PendingRequests)
                    {
                        // The sort restores deadline order after the Add above, which
                        // GetEarliestDeadline relies on. UpdateTimer then re-arms the timer for
                        // the new earliest deadline.
                        m_PendingRequests.Sort();
                        UpdateTimer();
                    }
                    
                    // Every path through here reports exactly one outcome to the manager,
                    // including rejected and ineligible messages, which count as failures.
                    if (success)
                    {
                        manager._OnMessageSent(link, entity, message);
                    }
                    else
                    {
                        manager._OnMessageSendFailed(link, entity, message);
                    }
                }
                else
                {
                    // With no link or link manager, nothing is reported to the manager and the
                    // method returns false.
                    LogManager.WriteWarning($"Connection {m_Link?.UniqueId}: Inner send failed for message {message} because the " +
                        $"{(link == null ? "link" : "link manager")} is null"
                    );
                }
            }
            else
            {
                LogManager.WriteWarning($"Inner send failed for message {message} because the connection is disposed");
            }

            return success;
        }
 
        private bool IsBlockNeeded()
        {
            return m_Link?.Mode == CommunicationMode.HalfDuplex;
        }

        /// <summary>
        /// Re-arms the one-shot timer for the earliest deadline from GetEarliestDeadline. Callers
        /// hold the m_PendingRequests lock. When nothing is pending, it clears the blocked flag and
        /// leaves the timer idle.
        /// </summary>
        private void UpdateTimer()
        {
            if (!IsDisposedOrDisposing() && m_TimeoutTimer != null)
            {
                DateTime? deadline = GetEarliestDeadline();

                if (deadline != null)
                {
                    DateTime now = DateTime.Now.RoundToMilliseconds();
                    TimeSpan currentInterval;

                    if (now < deadline.Value)
                    {
                        // A deadline 250 ms ahead arms the timer for 250 ms.
                        currentInterval = deadline.Value - now;
                    }
                    else
                    {
                        // A deadline already reached or passed fires after 1 ms. This includes the
                        // "now" returned when only queued messages remain, because the clock has
                        // moved on by the time of this check.
                        currentInterval = TimeSpan.FromMilliseconds(1);
                    }

                    // This is one-shot: each tick ends by re-arming through UpdateTimer, called
                    // from InnerSend, at the end of the tick or from the error path.
                    if (!m_TimeoutTimer.Change((long)currentInterval.TotalMilliseconds, Timeout.Infinite))
                    {
                        throw new InvalidOperationException("Timer could not be started!");
                    }
                }
                else
                {
                    // No requests and no queued messages means nothing can be blocking the link.
                    m_IsBlocked = false;
                }
            }
        }

        /// <summary>
        /// Pending requests take precedence: their earliest deadline is returned even if messages
        /// are also queued. Queued messages are therefore drained only on the next tick. On a
        /// half-duplex link that means after the response or the timeout.
        /// </summary>
        private DateTime? GetEarliestDeadline()
        {
            #region Get request deadline

            if (m_PendingRequests.Count > 0)
            {
                // Index 0 is the earliest deadline because the list is kept sorted.
                return m_PendingRequests[0].Deadline;
            }

            #endregion

            #region Get message deadline

            lock (m_PendingMessages)
            {
                if (m_PendingMessages.Count > 0)
                {
                    // Queued messages should be sent as soon as possible, so the current time is
                    // returned.
                    return DateTime.Now.RoundToMilliseconds();
                }

                return null;
            }

            #endregion
        }

        /// <summary>
        /// Disarms the timer without disposing it. The Change call returning false is reported as
        /// an exception.
        /// </summary>
        private void StopTimer()
        {
            Timer localTimeoutTimer = m_TimeoutTimer;

            if (localTimeoutTimer != null)
            {
                if (!localTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                {
                    throw new InvalidOperationException("Timer could not be stopped!");
                }
            }
        }

        /// <summary>
        /// Timer tick. First it removes every request whose deadline has been reached and, outside
        /// the lock, tells the manager about each one. It then either queues a retry or reports the
        /// request as failed. Next it drains the pending queue until it empties or a send blocks
        /// the link. Finally it re-arms the timer. The two phases have separate try blocks, so an
        /// exception in the first still lets queued messages go out.
        /// </summary>
        private void OnTimerTimeout(object obj)
        {
            if (!IsDisposedOrDisposing())
            {
                CommunicationManager localManager = m_Manager;
                Link localLink = m_Link;

                if (localManager != null && localLink != null)
                {
                    try
                    {
                        var timedOutList = new List<TimeoutEntry>();

                        lock (m_PendingRequests)
                        {
                            // The loop walks backwards so RemoveAt does not shift indices that
                            // have not been visited yet.
                            for (int i = m_PendingRequests.Count - 1; i >= 0; i--)
                            {
                                if (DateTime.Now.LooseCompareTo(m_PendingRequests[i].Deadline) >= 0)
                                {
                                    TimeoutEntry request = m_PendingRequests[i];

                                    timedOutList.Add(request);
                                    m_PendingRequests.RemoveAt(i);
                                }
                            }
                        }

                        foreach (TimeoutEntry entry in timedOutList)
                        {
                            // A retry gets one less than the priority recorded for the request,
                            // with 0 as the floor. A request queued at 3 is retried at 2.
                            int priority = entry.CurrentPriority;
                            
                            if (priority > 0)
                            {
                                priority--;
                            }
                            
                            // Every timed-out request is reported, whether it will be retried or
                            // not.
                            localManager._OnRequestTimedOut(localLink,
                                                            entry.RemoteEntity,
                                                            entry.Request,
                                                            entry.AvailableRetries,
                                                            priority);

                            // With MaxRetries 2, the first timeout queues a retry with 1 left, the
                            // second with 0 left, and the third reports failure. That makes three
                            // attempts in all.
                            if (entry.AvailableRetries > 0)
                            {
                                lock (m_PendingMessages)
                                {
                                    m_PendingMessages.Enqueue(priority,
                                                              new SendingEntry(entry.RemoteEntity,
                                                                               entry.Request,
                                                                               priority,
                                                                               entry.AvailableRetries - 1,
                                                                               entry.Force));
                                }
                            }                            
                            
                            else
                            {
                                localManager._OnRequestFailed(localLink, entry.RemoteEntity, entry.Request);
                            }
                        }
                        timedOutList.Clear();
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsWarning("Exception while handling pending requests");
                    }

                    try
                    {
                         // Each pass dequeues and sends one message under m_SendSyncRoot, so Send
                         // cannot jump ahead of the queue in the meantime. The loop stops when the
                         // queue is empty or when a successful send leaves the link blocked. A
                         // failed send moves on to the next entry.
                         bool exitPendingMessagesLoop = false;

                         while (!exitPendingMessagesLoop)
                         {
                            SendingEntry entry = null;

                            lock (m_SendSyncRoot)
                            {
                                lock (m_PendingMessages)
                                {
                                    if (m_PendingMessages.Count > 0)
                                    {
                                        entry = m_PendingMessages.Dequeue();
                                    }
                                    else
                                    {
                                        m_IsBlocked = false;
                                        exitPendingMessagesLoop = true;
                                    }
                                }

                                if (entry != null && InnerSend(entry.RemoteEntity, entry.Message, entry.Force, entry.CurrentPriority, entry.AvailableRetries))
                                {
                                    lock (m_PendingRequests)
                                    {
                                        // A request just sent on a half-duplex link sets
                                        // m_IsBlocked. The rest of the queue then waits for its
                                        // response or timeout.
                                        exitPendingMessagesLoop = m_IsBlocked;
                                    }
                                }
                            }
                        }

                        lock (m_PendingRequests)
                        {
                            // This re-arms the timer for the next deadline or for the remaining
                            // queued messages. Without it, no further tick would happen.
                            UpdateTimer();
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.LogAsWarning("Exception while handling pending messages");

                        // After an error the link is unblocked and the timer re-armed, so queued
                        // work is tried again.
                        m_IsBlocked = false;
                        UpdateTimer();
                    }
                }
                else
                {
                    LogManager.WriteNetworkTrace(
                        "Pending messages timer tick ignored because the connection is disposing " +
                        "and link or link manager are null");
                }
            }
            else
            {
                LogManager.WriteNetworkTrace("Pending messages timer tick ignored because the connection is disposed");
            }
        }

        /// <summary>
        /// Decides whether an incoming message was expected. Messages that are not responses, event
        /// messages and external updates always are. Any other response must match a pending
        /// request by ReferenceId. It must also be created no earlier than the request and arrive
        /// by its deadline. A match removes the entry, returns the request in reference, re-arms
        /// the timer and returns true. Otherwise reason explains the rejection. It stays empty when
        /// the message was expected.
        /// </summary>
        internal bool _OnMessageReceived(IncomingMessage message, out RequestMessage reference, out string reason)
        {
            reason = string.Empty;
            reference = null;

            bool isExpected = false;

            if (!IsDisposedOrDisposing())
            {
                lock(m_ReceiveSyncRoot)
                {
                    if (message is ResponseMessage response)
                    {
                        if (response is IEventMessage || response is IExternalUpdate)
                        {
                            isExpected = true;
                        }
                        else
                        {
                            bool transactionNotifiedAsFinished = false;

                            bool responseFound = false;

                            lock (m_PendingRequests)
                            {
                                // Only the first request with a matching ReferenceId is
                                // considered. A match that is too old or too late ends the search
                                // without trying later entries.
                                for (int iRequest = 0; iRequest < m_PendingRequests.Count; iRequest++)
                                {
                                    TimeoutEntry currentEntry = m_PendingRequests[iRequest];

                                    if (currentEntry.Request.ReferenceId.Equals(response.ReferenceId))
                                    {
                                        responseFound = true;

                                        if (response.CreationTime.CompareTo(currentEntry.Request.CreationTime) >= 0)
                                        {
                                            DateTime now = DateTime.Now;

                                            if (now.LooseCompareTo(currentEntry.Deadline) <= 0)
                                            {
                                                // Removing the entry before UpdateTimer lets the
                                                // timer move to the next deadline. When nothing else
                                                // is pending, it also clears the blocked flag.
                                                m_PendingRequests.RemoveAt(iRequest);
                                                reference = currentEntry.Request;
                                                UpdateTimer();

                                                transactionNotifiedAsFinished = true;
                                                break;
                                            }
                                            else
                                            {
                                                reason = $"Response deadline already expired ({now.ToANSIString()} > {currentEntry.Deadline.ToANSIString()})";
                                            }
                                        }
                                        else
                                        {
                                            reason = $"Response was created before Request ({response.CreationTime.ToANSIString()} < {currentEntry.Request.CreationTime.ToANSIString()})";
                                        }
                                        break;
                                    }
                                }

                                isExpected = transactionNotifiedAsFinished;

                                // The reason lists every pending ReferenceId to help trace
                                // responses that match nothing.
                                if (!transactionNotifiedAsFinished && !responseFound)
                                {
                                    reason = "No Request matching Response ReferenceId (" + response.ReferenceId + ") " +
                                        m_PendingRequests.ToSequenceString("{", "}", " ", e => e.Request.ReferenceId);
                                }                                
                            }
                        }
                    }
                    else
                    {
                        // Messages that are not responses need no matching request.
                        isExpected = true;
                    }
                }
            }
            else
            {
                reason = "Connection is disposed";
            }

            return isExpected;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Stops the timer, then takes snapshots of the pending requests and messages and clears
        /// both. It disposes the timer, unhooks the link event and nulls the fields, so later sends
        /// and ticks stop early. The manager is then told that every snapshotted request failed
        /// and, if there was a link, every queued message too. The link is force-disconnected last.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            LogManager.WriteTrace($"Connection '{m_Link?.UniqueId}' disposing");

            // The timer is stopped before the collections are cleared, so it is not re-armed
            // during teardown.
            StopTimer();

            // Cache pending requests and messages:
            TimeoutEntry[] localPendingRequests;
            SendingEntry[] localPendingMessages;
            lock (m_PendingRequests)
            {
                // Copying under the lock lets the failure callbacks below run without holding it.
                localPendingRequests = m_PendingRequests.ToArray();
                m_PendingRequests.Clear();
            }
            lock (m_PendingMessages)
            {
                localPendingMessages = m_PendingMessages.ToArray();
                m_PendingMessages.Clear();
            }

            // Clean all the resources:
            Timer localTimeoutTimer = m_TimeoutTimer;
            if (localTimeoutTimer != null)
            {
                m_TimeoutTimer = null;
                localTimeoutTimer.Dispose();
            }

            Link localLink = m_Link;
            if (localLink != null)
            {
                localLink.LinkBusyStatusChanged -= m_Link_LinkBusyStatusChanged;
                m_Link = null;
            }

            CommunicationManager localManager = m_Manager;
            if (localManager != null)
            {
                m_Manager = null;

                // Fail all pending requests and messages:
                if (localPendingRequests != null)
                {
                    foreach (TimeoutEntry entry in localPendingRequests)
                    {
                        localManager._OnRequestFailed(localLink, entry.RemoteEntity, entry.Request);
                    }
                }

                // Queued message failures are reported only when a link existed. Request failures
                // are reported even with a null link.
                if (localLink != null && localPendingMessages != null)
                {
                    foreach (SendingEntry entry in localPendingMessages)
                    {
                        localManager._OnMessageSendFailed(localLink, entry.RemoteEntity, entry.Message);
                    }
                }
            }

            // The force disconnect goes through the link's own manager and is skipped when either
            // is null.
            localLink?.Manager?.ForceDisconnect(localLink);

            base.DisposeManagedResources();
        }
        #endregion
    }
}
