using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Caliburn.Micro;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.Features;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.MVVM;

namespace DalroVio.Audio.Features.Monitor
{
    /// <summary>
    /// The history monitor of one device: a point generator for each value it measures (the module
    /// temperature in group 0, the measured load impedance of each module's two channels in groups 1
    /// and 2), filled on each tick of the factory's one-second timer at the factory's history index, and
    /// written to the measurement log on each tick of its logging timer while logging is on.
    /// </summary>
    public class MonitorFeature : Feature, INotifyPropertyChanged
    {
        public const string TEMPERATURE = "Temperature";
        public const string IMPEDANCE = "Impedance";

        private const int CHANNELS_PER_MODULE = 2;

        private readonly IFeatureable m_item;
        private int m_module;
        private readonly List<MonitorPointGenerator> m_generators = new List<MonitorPointGenerator>();
        private string m_descriptionCh0Left = "";
        private string m_descriptionCh0Right = "";
        private string m_descriptionCh1Left = "";
        private string m_descriptionCh1Right = "";
        private string m_descriptionCh2Left = "";
        private string m_descriptionCh2Right = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public MonitorFeature(MonitorFeatureFactory factory, IFeatureable item, int historySize)
            : base(factory)
        {
            m_item = item;
            var index = 0;
            if (item is IProvideTemperature temperature && temperature.Temperature != null)
            {
                m_generators.Add(new MonitorPointGenerator(historySize, TEMPERATURE, 0, 0, 0, "Temperature", "T",
                    temperature.Temperature, null, 0, 100, index++, false));
            }
            var channel = 0;
            if (item is IComponentContainer container)
            {
                // Two channels a module: channels 1-2 plot in groups 1 and 2 of module 0, channels 3-4
                // in groups 1 and 2 of module 1 (the view's module toggles switch between them).
                foreach (var impedance in container.FindChildren<IComponentContainer>().OfType<IProvideMeasuredImpedance>()
                    .Where(c => c.MeasuredImpedance != null).Take(CHANNELS_PER_MODULE * 2))
                {
                    var module = channel / CHANNELS_PER_MODULE;
                    var group = channel % CHANNELS_PER_MODULE + 1;
                    channel++;
                    m_generators.Add(new MonitorPointGenerator(historySize, IMPEDANCE, module, channel, group,
                        "Impedance CH" + channel, "Z" + channel, impedance.MeasuredImpedance, null, 0, 100, index++, false));
                }
            }
            factory.TimerTick += factory_TimerTick;
            factory.TimerCsvTick += factory_TimerCsvTick;
        }

        public new MonitorFeatureFactory Factory => (MonitorFeatureFactory)base.Factory;

        public DateTime ReferenceTime => Factory.ReferenceTime;

        /// <summary>
        /// The module whose channels are shown; the device temperature (group 0) is shown for every module.
        /// </summary>
        public int Module
        {
            get => m_module;
            set
            {
                if (m_module == value)
                    return;
                m_module = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Module)));
            }
        }

        public bool HasMoreThanOneModule => m_generators.Select(g => g.Module).Distinct().Count() > 1;

        public IEnumerable<MonitorPointGenerator> Generators => m_generators.Where(g => g.Group == 0 || g.Module == Module);

        public IEnumerable<MonitorPointGenerator> GeneratorsChannel0 => Generators.Where(g => g.Group == 0);

        public IEnumerable<MonitorPointGenerator> GeneratorsChannel1 => Generators.Where(g => g.Group == 1);

        public IEnumerable<MonitorPointGenerator> GeneratorsChannel2 => Generators.Where(g => g.Group == 2);

        public string DescriptionCh0Left { get => m_descriptionCh0Left; set => set(ref m_descriptionCh0Left, value, nameof(DescriptionCh0Left)); }

        public string DescriptionCh0Right { get => m_descriptionCh0Right; set => set(ref m_descriptionCh0Right, value, nameof(DescriptionCh0Right)); }

        public string DescriptionCh1Left { get => m_descriptionCh1Left; set => set(ref m_descriptionCh1Left, value, nameof(DescriptionCh1Left)); }

        public string DescriptionCh1Right { get => m_descriptionCh1Right; set => set(ref m_descriptionCh1Right, value, nameof(DescriptionCh1Right)); }

        public string DescriptionCh2Left { get => m_descriptionCh2Left; set => set(ref m_descriptionCh2Left, value, nameof(DescriptionCh2Left)); }

        public string DescriptionCh2Right { get => m_descriptionCh2Right; set => set(ref m_descriptionCh2Right, value, nameof(DescriptionCh2Right)); }

        /// <summary>
        /// A device is monitored when it measures at least one of the monitored values.
        /// </summary>
        public static bool IsMonitorable(RemoteableEntity entity)
        {
            if (entity == null)
                return false;
            if (entity is IProvideTemperature temperature && temperature.Temperature != null)
                return true;
            return entity.FindChildren<IComponentContainer>().OfType<IProvideMeasuredImpedance>().Any(c => c.MeasuredImpedance != null);
        }

        /// <summary>
        /// The id and tag of a plotted series: the group in two digits first (the view reads the plot
        /// group back from them), then the value type, the module and the channel.
        /// </summary>
        public static string GetUniqueId(int group, string valueType, int module, int channel)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:00}_{1}_{2}_{3}", group, valueType, module, channel);
        }

        /// <summary>
        /// The ruler label format of a series, by the value type in its tag; "{0}" for another type.
        /// </summary>
        public static string GetLabelFormat(string tag)
        {
            var parts = (tag ?? string.Empty).Split('_');
            var valueType = parts.Length > 1 ? parts[1] : string.Empty;
            switch (valueType)
            {
                case TEMPERATURE:
                    return "{0} °C";
                case IMPEDANCE:
                    return "{0} Ω";
                default:
                    return "{0}";
            }
        }

        public void SetVisibility(string tag, bool visible)
        {
            foreach (var generator in m_generators.Where(g => g.Tag == tag))
            {
                generator.Visible = visible;
            }
        }

        private void factory_TimerTick(MonitorFeatureFactory sender, object arg)
        {
            foreach (var generator in m_generators)
            {
                generator.AddNewValue(true, sender.HistoryIndex);
            }
        }

        /// <summary>
        /// While measurement logging is on, one line a tick (time, then each value) is appended to
        /// the device's file in the measurement folder.
        /// </summary>
        private void factory_TimerCsvTick(MonitorFeatureFactory sender, object arg)
        {
            var logService = IoC.Get<ILogService>();
            if (logService == null || !logService.IsMeasurementLoggingActive || m_generators.Count == 0)
                return;
            var name = (m_item as IEntity)?.Name ?? Id.ToString();
            var path = Path.Combine(logService.MeasurementDirectory, string.Join("_", name.Split(Path.GetInvalidFileNameChars())) + ".csv");
            var line = new StringBuilder(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            foreach (var generator in m_generators)
            {
                var value = generator.RemoteComponent1 != null && generator.RemoteComponent1.IsRemoteStateValid
                    ? Convert.ToDouble(generator.RemoteComponent1.RemoteState, CultureInfo.InvariantCulture)
                    : double.NaN;
                line.Append(';').Append(value.ToString(CultureInfo.InvariantCulture));
            }
            Directory.CreateDirectory(logService.MeasurementDirectory);
            File.AppendAllText(path, line.AppendLine().ToString());
        }

        protected override void Dispose(bool disposing)
        {
            Factory.TimerTick -= factory_TimerTick;
            Factory.TimerCsvTick -= factory_TimerCsvTick;
            base.Dispose(disposing);
        }

        private void set(ref string field, string value, string propertyName)
        {
            if (field == value)
                return;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
