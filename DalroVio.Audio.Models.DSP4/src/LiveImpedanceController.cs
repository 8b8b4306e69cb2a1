using DalroVio.Audio.Common.DSP4.Commands.Output.Channel.LiveImpedance;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel.LiveImpedance;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Network;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The live impedance curve of one output channel: the samples the board reports are added
    /// to the live curve while its view refreshes them; a reference curve can be loaded from a
    /// file and the live curve exported to one, as text (tab-separated frequency, magnitude,
    /// phase and variance columns) or XML.
    /// </summary>
    public class LiveImpedanceController : FeatureableComponentContainer
    {
        /// <summary>
        /// How often the shown curve is read again while its view is visible.
        /// </summary>
        private static readonly TimeSpan m_GraphRefreshPeriod = TimeSpan.FromSeconds(1);

        /// <summary>
        /// Filter index of the XML entry in the export dialog ("Text file|*.txt|XML file|*.xml",
        /// one-based).
        /// </summary>
        private const int XML_FILTER_INDEX = 2;

        private readonly object m_SyncRoot = new object();
        private Timer m_GraphRefreshTimer;
        private LiveImpedanceSample m_CustomCurve;

        public LiveImpedanceController(DSP4Channel channel)
        {
            if (channel == null)
                throw new ArgumentNullException("channel");

            Channel = channel;
            LiveCurve = new LiveImpedanceSample();
        }

        public DSP4Channel Channel { get; private set; }

        /// <summary>
        /// The samples read from the board since the curve was last cleared.
        /// </summary>
        public LiveImpedanceSample LiveCurve { get; private set; }

        /// <summary>
        /// The reference curve loaded from a file, or null when none is shown.
        /// </summary>
        public LiveImpedanceSample CustomCurve
        {
            get { return m_CustomCurve; }
            private set
            {
                m_CustomCurve = value;
                OnPropertyChanged(nameof(CustomCurve));
                OnPropertyChanged(nameof(IsCustomCurveVisible));
            }
        }

        public bool IsCustomCurveVisible => m_CustomCurve != null;

        private DSP4 Board => Channel.Module.Amplifier;

        /// <summary>
        /// Asks the board for the channel's current samples.
        /// </summary>
        public void RefreshStatus()
        {
            Board.InvokeCommand(new GetChannelLiveImpedance(Channel.Index));
        }

        public void StartTimerForGraphRefresh()
        {
            lock (m_SyncRoot)
            {
                if (m_GraphRefreshTimer == null)
                {
                    m_GraphRefreshTimer = new Timer(_ => RefreshStatus(), null, m_GraphRefreshPeriod, m_GraphRefreshPeriod);
                }
            }
        }

        public void StopTimerForGraphRefresh()
        {
            lock (m_SyncRoot)
            {
                m_GraphRefreshTimer?.Dispose();
                m_GraphRefreshTimer = null;
            }
        }

        /// <summary>
        /// Takes the reply of a GetChannelLiveImpedance: the four arrays it carries are added to
        /// the live curve as one set of samples.
        /// </summary>
        public bool UpdateStatus(Operation operation)
        {
            var operations = ((AggregatedOperation)operation).GetAllSubOperations(false);

            var frequency = operations.OfType<UpdateLiveImpedanceFrequencyArray>().FirstOrDefault();
            var magnitude = operations.OfType<UpdateLiveImpedanceModuleArray>().FirstOrDefault();
            var phase = operations.OfType<UpdateLiveImpedancePhaseArray>().FirstOrDefault();
            var variance = operations.OfType<UpdateLiveImpedanceVarianceArray>().FirstOrDefault();
            if (frequency == null || magnitude == null || phase == null || variance == null)
                return false;

            lock (m_SyncRoot)
            {
                LiveCurve.AddValues(frequency.FrequencyValues.ToList(), magnitude.ModuleValues.ToList(), phase.Phases.ToList(), variance.Variances.ToList());
            }
            OnPropertyChanged(nameof(LiveCurve));
            return true;
        }

        public void ClearLiveCurves()
        {
            lock (m_SyncRoot)
            {
                LiveCurve.Clear();
            }
            OnPropertyChanged(nameof(LiveCurve));
        }

        public void HideCustomCurve()
        {
            CustomCurve = null;
        }

        /// <summary>
        /// Loads the reference curve from a file written by ExportLiveCurves: XML when the file
        /// holds an XML document, else tab-separated text.
        /// </summary>
        public void LoadCustomCurve(string path)
        {
            string text = File.ReadAllText(path);
            CustomCurve = text.TrimStart().StartsWith("<") ? ReadXml(XDocument.Parse(text)) : ReadText(text);
        }

        /// <summary>
        /// Writes the live curve to a file; the dialog's XML entry gives XML, any other entry text.
        /// </summary>
        public void ExportLiveCurves(string path, int filterIndex)
        {
            lock (m_SyncRoot)
            {
                if (filterIndex == XML_FILTER_INDEX)
                    WriteXml(LiveCurve).Save(path);
                else
                    File.WriteAllText(path, WriteText(LiveCurve));
            }
        }

        private static string WriteText(LiveImpedanceSample sample)
        {
            var writer = new StringWriter(CultureInfo.InvariantCulture);
            for (int i = 0; i < sample.Frequency.Count; i++)
            {
                writer.WriteLine(string.Join("\t",
                    sample.Frequency[i].ToString(CultureInfo.InvariantCulture),
                    sample.Magnitude[i].ToString(CultureInfo.InvariantCulture),
                    sample.Phase[i].ToString(CultureInfo.InvariantCulture),
                    sample.Variance[i].ToString(CultureInfo.InvariantCulture)));
            }
            return writer.ToString();
        }

        private static LiveImpedanceSample ReadText(string text)
        {
            var sample = new LiveImpedanceSample();
            foreach (var line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var values = line.Split('\t').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                sample.Frequency.Add(values[0]);
                sample.Magnitude.Add(values[1]);
                sample.Phase.Add(values[2]);
                sample.Variance.Add(values[3]);
            }
            return sample;
        }

        private static XDocument WriteXml(LiveImpedanceSample sample)
        {
            return new XDocument(new XElement("LiveImpedance",
                Enumerable.Range(0, sample.Frequency.Count).Select(i => new XElement("Sample",
                    new XAttribute("Frequency", sample.Frequency[i]),
                    new XAttribute("Magnitude", sample.Magnitude[i]),
                    new XAttribute("Phase", sample.Phase[i]),
                    new XAttribute("Variance", sample.Variance[i])))));
        }

        private static LiveImpedanceSample ReadXml(XDocument document)
        {
            var sample = new LiveImpedanceSample();
            foreach (var element in document.Root.Elements("Sample"))
            {
                sample.Frequency.Add((float)element.Attribute("Frequency"));
                sample.Magnitude.Add((float)element.Attribute("Magnitude"));
                sample.Phase.Add((float)element.Attribute("Phase"));
                sample.Variance.Add((float)element.Attribute("Variance"));
            }
            return sample;
        }

        public void ResetRemoteState()
        {
            ClearLiveCurves();
        }

        /// <summary>
        /// With the link down the board answers no reads: the refresh stops until the view shows
        /// the curve again.
        /// </summary>
        public void _OnLinkDown()
        {
            StopTimerForGraphRefresh();
        }

        protected override void DisposeComponents()
        {
            StopTimerForGraphRefresh();
            base.DisposeComponents();
        }

        protected override IEnumerable<IComponent> GetComponents()
        {
            yield break;
        }

        protected override string GetContainerDescription()
        {
            return "Live Impedance Board";
        }

        protected override string GetContainerName()
        {
            return "LiveImpedanceController";
        }

        protected override IComponentContainer GetParent()
        {
            return Channel;
        }
    }
}
