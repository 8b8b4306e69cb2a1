/*
 * Options item that edits measurement logging: its bool Value mirrors MeasurementLoggingActive,
 * and it also carries the log folder and sampling time. The constructor reads all three from the
 * log service. ApplyOption writes the active flag and sampling time back, ensures the folder
 * exists when logging is on, and passes the sampling time to MonitorFeatureFactory so its CSV
 * timer period follows it. OpenLogMeasuresFolder opens the current folder through the folder
 * service.
 */
using Armonia.UI.ViewModels.Options;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;
using DalroVio.Windows.Extensions;
using DalroVio;

namespace DalroVio.Audio.Features.Monitor.ViewModels.Options
{
    public class LogMeasuresSettingsOptionItem : ValueOptionItem<bool>
    {
        private bool m_IsMeasurementLoggingActive;
        private string m_MeasurementLogFolder;
        private int m_MeasurementLogSamplingTime;

        public bool MeasurementLoggingActive
        {
            get { return m_IsMeasurementLoggingActive; }
            set
            {
                if (m_IsMeasurementLoggingActive != value)
                {
                    m_IsMeasurementLoggingActive = value;
                    NotifyOfPropertyChange(() => MeasurementLoggingActive);
                }
            }
        }

        public string MeasurementLogFolder
		{
			get { return m_MeasurementLogFolder; }
			set
			{
				if (m_MeasurementLogFolder != value)
				{
					m_MeasurementLogFolder = value;
					NotifyOfPropertyChange(() => MeasurementLogFolder);
				}
			}
		}

        public int MeasurementLogSamplingTime
        {
            get { return m_MeasurementLogSamplingTime; }
            set
            {
                if (m_MeasurementLogSamplingTime != value)
                {
                    m_MeasurementLogSamplingTime = value;
                    NotifyOfPropertyChange(() => MeasurementLogSamplingTime);
                }
            }
        }


        public LogMeasuresSettingsOptionItem()
        {
            ILogService logger = IoC.Get<ILogService>();
            Value = logger.IsMeasurementLoggingActive;
            MeasurementLogFolder = logger.MeasurementDirectory;
            MeasurementLogSamplingTime = logger.MeasurementLoggingSamplingTime;
        }

        public override void ApplyOption()
        {
            base.ApplyOption();

            ILogService logger = IoC.Get<ILogService>();
            logger.IsMeasurementLoggingActive = MeasurementLoggingActive;

            if( MeasurementLoggingActive )
			{
				// The folder is ensured only when logging is switched on.
				IO.Directory.Ensure( MeasurementLogFolder );
			}

            logger.MeasurementLoggingSamplingTime = MeasurementLogSamplingTime;
            // The factory multiplies this by 1000, so a value of 2 gives a 2000 ms CSV period. If
            // the timers are running, this call also fires a CSV tick at once, even when the value
            // has not changed.
            MonitorFeatureFactory.Instance.SetTimerRefreshInterval(MeasurementLogSamplingTime);
        }

        protected override bool SetValue(bool value)
        {
            // Keeps MeasurementLoggingActive in step with Value, so ApplyOption, which reads the
            // property, sees the choice made through the base class.
            MeasurementLoggingActive = value;
            return base.SetValue(value);
        }

		public void OpenLogMeasuresFolder()
		{
			IOpenFolderService service = IoC.Get<IOpenFolderService>();
			service.OpenFolder( this.MeasurementLogFolder );
		}
	}
}
