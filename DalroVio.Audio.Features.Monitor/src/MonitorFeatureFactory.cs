/*
 * Singleton factory that attaches a MonitorFeature to monitorable remote entities and runs one
 * history clock shared by all of them. The first GenerateFeature call records a reference time,
 * starts HistoryIndex at the seconds of that time, and starts two thread-pool timers. One timer
 * ticks every second for the history; the other ticks at the measurement-logging sampling period
 * for CSV output. OnTick raises TimerTick and advances HistoryIndex. Once the 600-slot window is
 * full, it holds the index at HistorySize and slides ReferenceTime forward, announcing each move
 * through ReferenceTimeUpdated. OnTickCsv only raises TimerCsvTick, whose period
 * SetTimerRefreshInterval can change while the timers run.
 */
using System;
using System.ComponentModel;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Windows;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Plugins;
using System.Threading;

namespace DalroVio.Audio.Features.Monitor
{
    public sealed class MonitorFeatureFactory : FeatureFactory, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// History length in one-second ticks, so 600 slots span ten minutes; it is also passed to
        /// each MonitorFeature as its history size.
        /// </summary>
        private const int M_HISTORY_SIZE = 600; //seconds
        /// <summary>
        /// Period of the history timer, and the factor that turns the logging sampling time into a
        /// timer period.
        /// </summary>
        private const int M_REFRESH_INTERVAL_MILLISEC = 1000; //milliseconds
        /// <summary>
        /// DateTime.MinValue means the timers have not been started; GenerateFeature and
        /// SetTimerRefreshInterval both test for it.
        /// </summary>
        private DateTime m_ReferenceTime = DateTime.MinValue;

        #region Nested type: Instancer

        private static class Instancer
        {
            /// <summary>
            /// The constructor reads the log service from the Caliburn IoC container, so the
            /// container must be set up before Instance is first read.
            /// </summary>
            internal static readonly MonitorFeatureFactory _Instance = new MonitorFeatureFactory();
        }

        #endregion // Nested type: Instancer

        private ReferenceTimeUpdatedEventHandler m_ReferenceTimeUpdated;
        private PropertyChangedEventHandler m_PropertyChanged;
        private TimerTickEventHandler m_TimerTick;
        private TimerTickEventHandler m_TimerTickCsv;


        #region Properties

        public static MonitorFeatureFactory Instance
        {
            get
            {
				return Instancer._Instance;
            }
        }

        /// <summary>
        /// Time of history slot 0: the moment of the first GenerateFeature call, then ten minutes
        /// before the current tick once the window is full.
        /// </summary>
        public DateTime ReferenceTime
        {
            get { return m_ReferenceTime; }
        }

        public override Guid PluginGuid
        {
            get
            {
                // Read from the PluginInformation attribute on MonitorFeaturePlugin, not from the
                // Guid passed to the base constructor.
                return typeof(MonitorFeaturePlugin).GetAttributeValue((PluginInformationAttribute attribute) => attribute.Guid);
            }
        }

        /// <summary>
        /// Provides an english textual description
        /// </summary>
        public override string Name
        {
            get { return "History monitor"; }
        }

        /// <summary>
        /// Provides an english textual description
        /// </summary>
        public override string Description
        {
            get { return "History monitor"; }
        }

        public int HistorySize
        {
            get { return M_HISTORY_SIZE; }
        }

        /// <summary>
        /// Slot the current tick fills; it starts between 0 and 59 and stops growing at
        /// HistorySize.
        /// </summary>
        private int m_HistoryIndex;
        private Timer m_Timer;
        private Timer m_TimerCsv;
        /// <summary>
        /// CSV timer period in milliseconds: the logging sampling time multiplied by 1000.
        /// </summary>
        private int m_TimerRefreshInterval;

        public int HistoryIndex
        {
            get { return m_HistoryIndex; }
            set { m_HistoryIndex = value; }
        }

        #endregion

        #region Events

        public event ReferenceTimeUpdatedEventHandler ReferenceTimeUpdated
        {
            add
            {
                ReferenceTimeUpdatedEventHandler _event = m_ReferenceTimeUpdated;
                ReferenceTimeUpdatedEventHandler _previous;
                ReferenceTimeUpdatedEventHandler _combine;

                // Lock-free add: if another thread changed the field between the read and
                // CompareExchange, the exchange returns that newer value and the loop combines
                // again with it, so no concurrent subscription is lost.
                do
                {
                    _previous = _event;
                    _combine = (ReferenceTimeUpdatedEventHandler)Delegate.Combine(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_ReferenceTimeUpdated, _combine, _previous);
                } while (_event != _previous);
            }
            remove
            {
                ReferenceTimeUpdatedEventHandler _event = m_ReferenceTimeUpdated;
                ReferenceTimeUpdatedEventHandler _previous;
                ReferenceTimeUpdatedEventHandler _remove;

                // Same retry loop for removal; removing a handler that is not subscribed leaves
                // the list as it was.
                do
                {
                    _previous = _event;
                    _remove = (ReferenceTimeUpdatedEventHandler)Delegate.Remove(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_ReferenceTimeUpdated, _remove, _previous);
                } while (_event != _previous);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler _event = m_PropertyChanged;
                PropertyChangedEventHandler _previous;
                PropertyChangedEventHandler _combine;

                do
                {
                    _previous = _event;
                    _combine = (PropertyChangedEventHandler)Delegate.Combine(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, _combine, _previous);
                } while (_event != _previous);
            }
            remove
            {
                PropertyChangedEventHandler _event = m_PropertyChanged;
                PropertyChangedEventHandler _previous;
                PropertyChangedEventHandler _remove;

                do
                {
                    _previous = _event;
                    _remove = (PropertyChangedEventHandler)Delegate.Remove(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, _remove, _previous);
                } while (_event != _previous);
            }
        }

        /// <summary>
        /// Raised by OnTick once per second on a thread-pool thread, before HistoryIndex advances.
        /// </summary>
        public event TimerTickEventHandler TimerTick
        {
            add
            {
                TimerTickEventHandler _event = m_TimerTick;
                TimerTickEventHandler _previous;
                TimerTickEventHandler _combine;

                do
                {
                    _previous = _event;
                    _combine = (TimerTickEventHandler)Delegate.Combine(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_TimerTick, _combine, _previous);
                } while (_event != _previous);
            }
            remove
            {
                TimerTickEventHandler _event = m_TimerTick;
                TimerTickEventHandler _previous;
                TimerTickEventHandler _remove;

                do
                {
                    _previous = _event;
                    _remove = (TimerTickEventHandler)Delegate.Remove(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_TimerTick, _remove, _previous);
                } while (_event != _previous);
            }
        }

        /// <summary>
        /// Raised by OnTickCsv at the logging sampling period, also on a thread-pool thread.
        /// </summary>
        public event TimerTickEventHandler TimerCsvTick
        {
            add
            {
                TimerTickEventHandler _event = m_TimerTickCsv;
                TimerTickEventHandler _previous;
                TimerTickEventHandler _combine;

                do
                {
                    _previous = _event;
                    _combine = (TimerTickEventHandler)Delegate.Combine(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_TimerTickCsv, _combine, _previous);
                } while (_event != _previous);
            }
            remove
            {
                TimerTickEventHandler _event = m_TimerTickCsv;
                TimerTickEventHandler _previous;
                TimerTickEventHandler _remove;

                do
                {
                    _previous = _event;
                    _remove = (TimerTickEventHandler)Delegate.Remove(_previous, value);
                    _event = System.Threading.Interlocked.CompareExchange(ref m_TimerTickCsv, _remove, _previous);
                } while (_event != _previous);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the MonitorFeatureFactory class.
        /// </summary>
        private MonitorFeatureFactory()
            : base(new Guid("FC83CAE9-EA50-4fc8-8B53-C3286C0116A3"))
        {
            // Example: a sampling time of 5 gives a 5000 ms CSV period, used when the CSV timer is
            // created.
            this.m_TimerRefreshInterval = Caliburn.Micro.IoC.Get<MVVM.ILogService>().MeasurementLoggingSamplingTime * M_REFRESH_INTERVAL_MILLISEC;
        }

        // IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Answers if this feature factory can extend the given item
        /// </summary>
        /// <param name="item">The item potential extendable</param>
        /// <returns>True if this feature factory can extend item false otherwise</returns>
        public override bool CanExtend(IFeatureable item)
        {
            try
            {
                this.PluginGuid.ToString();
            }
            catch (System.Exception)
            {
                throw;
            }
            // Items that are not a RemoteableEntity reach IsMonitorable as null.
            RemoteableEntity remoteableEntity = item as RemoteableEntity;

            return MonitorFeature.IsMonitorable(remoteableEntity);
        }

        /// <summary>
        /// Internal logic required to extend an item, including instancing the feature
        /// </summary>
        /// <param name="item">The item to extend</param>
        /// <returns>The generated feature</returns>
        protected override Feature GenerateFeature(IFeatureable item)
        {
            MonitorFeature feature = new MonitorFeature(this, item, M_HISTORY_SIZE);


            // Only the first generated feature starts the clock; later features share the running
            // timers, ReferenceTime and HistoryIndex.
            if (m_ReferenceTime == DateTime.MinValue)
            {
                m_ReferenceTime = DateTime.Now;
                // Example: if the first feature is generated 45 seconds into a minute, filling
                // starts at slot 45.
                m_HistoryIndex = m_ReferenceTime.Second;

                // A due time of 0 makes each timer fire at once. Callbacks run on thread-pool
                // threads, so handlers must not assume the UI thread.
                m_Timer = new Timer(OnTick, null, 0, M_REFRESH_INTERVAL_MILLISEC);

                m_TimerCsv = new Timer(OnTickCsv, null, 0, m_TimerRefreshInterval);
            }
            return feature;
        }

        public void SetTimerRefreshInterval(int refreshInterval)
        {
            m_TimerRefreshInterval = refreshInterval * M_REFRESH_INTERVAL_MILLISEC;
            // Before the timers start, only the stored period changes, and GenerateFeature uses it
            // when it creates the CSV timer. Afterwards, Change with due time 0 fires a CSV tick
            // immediately and then repeats at the new period.
            if (m_ReferenceTime != DateTime.MinValue)
            {
                m_TimerCsv.Change(0, m_TimerRefreshInterval);
            }
        }

        private void OnTick(Object arg)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot turn the value null during the invocation.
            TimerTickEventHandler _event = m_TimerTick;
            if (_event != null)
                _event(this, arg);

            m_HistoryIndex++;
            // Example: starting at slot 45, the index reaches 600 after 555 ticks. From then on,
            // each tick raises it to 601, clamps it back to 600 and raises ReferenceTimeUpdated.
            if (m_HistoryIndex >= HistorySize)
            {
                m_HistoryIndex = HistorySize;

                // Slot 0 now stands for 600 seconds before this tick, so the reference time moves
                // one second per tick while the window scrolls.
                m_ReferenceTime = DateTime.Now.AddMilliseconds(-(HistorySize * M_REFRESH_INTERVAL_MILLISEC));

                ReferenceTimeUpdatedEventHandler _event2 = m_ReferenceTimeUpdated;
                if (_event2 != null)
                    _event2(this, m_ReferenceTime);
            }
        }

        private void OnTickCsv(Object arg)
        {
            TimerTickEventHandler _event = m_TimerTickCsv;
            if (_event != null)
                _event(this, arg);
        }

        /// <summary>
        /// ReferenceTime keeps its value after disposal, so GenerateFeature does not start new
        /// timers later.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Exchanging with null gives each timer to only one caller, so repeated or
                // concurrent Dispose calls dispose each timer at most once.
                Timer t = Interlocked.Exchange(ref m_Timer, null);
                if (t != null)
                { 
                    t.Dispose(); 
                }

                t = Interlocked.Exchange(ref m_TimerCsv, null);
                if (t != null) 
                { 
                    t.Dispose(); 
                }
            }
        }

        ~MonitorFeatureFactory()
        {
            // Passing false leaves the timers untouched during finalization.
            Dispose(false);
        }

        #endregion
    }
}
