/*
 * Full amplifier snapshot. It adds input and output meters, an input matrix, mains readings,
 * routing and speaker descriptions to the inherited info and faults. Every collection is get-only
 * and created empty, so it is filled by appending. The nested types are also used elsewhere; the
 * inherited Network property is an EntityData.NetworkData.
 */
using System.Collections.Generic;

namespace CloudMonitorGateway.Model.Data
{
    public class EntityData(DeviceInfoData info, DeviceFaultsData faults) : BaseAmpUpdateData(info, faults)
    {
        /// <summary>
        /// Adds per-input source, clipping and signal lists to the inherited Peak and Rms; nothing
        /// keeps these lists the same length.
        /// </summary>
        public class InputData : MeterData
        {
            public List<int> ActiveSource { get; } = [];

            public List<bool> IsClipping { get; } = [];

            public List<bool> SignalPresence { get; } = [];
        }

        public class MainsData
        {
            public double IMainsPeak { get; set; }

            public double IMainsRms { get; set; }

            public double VMainsPeak { get; set; }

            public double VMainsRms { get; set; }
        }

        /// <summary>
        /// Input and output meters sit alongside a list of nodes, each node holding its own Gain
        /// and Mute lists.
        /// </summary>
        public class MatrixData
        {
            public MeterData Inputs { get; } = new();

            public List<NodeData> Nodes { get; } = [];

            public MeterData Outputs { get; } = new();

            public class NodeData
            {
                public List<double> Gain { get; } = [];

                public List<bool> Mute { get; } = [];
            }
        }

        public class MeterData
        {
            public List<double> Peak { get; } = [];

            public List<double> Rms { get; } = [];
        }

        public class NetworkDataInterface
        {
            public string Gw { get; set; }

            public string Ip { get; set; }

            public string Mac { get; set; }
        }

        /// <summary>
        /// Mode takes BRIDGE, SPLIT or UNKNOWN. Because an int defaults to 0, a new NetworkData
        /// reports BRIDGE until Mode is set, not UNKNOWN.
        /// </summary>
        public class NetworkData
        {
            public const int BRIDGE = 0;
            public const int SPLIT = 1;
            public const int UNKNOWN = -1;

            public int Mode { get; set; }

            public List<NetworkDataInterface> Interfaces { get; } = [];
        }

        /// <summary>
        /// Adds current readings, bridged flags and way names to the inherited Peak and Rms lists.
        /// </summary>
        public class OutputData : MeterData
        {
            public List<double> IPeak { get; } = [];

            public List<double> IRms { get; } = [];

            public List<bool> IsBridged { get; } = [];

            public List<string> WayName { get; } = [];
        }

        /// <summary>
        /// Four parallel lists of strings describing speakers; nothing here checks that their
        /// lengths match.
        /// </summary>
        public class SpeakerData
        {
            public List<string> Application { get; } = [];

            public List<string> Brand { get; } = [];

            public List<string> Family { get; } = [];

            public List<string> Model { get; } = [];
        }

        public MatrixData InputMatrix { get; } = new();

        public InputData Inputs { get; } = new();

        public MainsData Mains { get; } = new();

        public OutputData Outputs { get; } = new();

        public List<int> RoutingConfiguration { get; } = [];

        public SpeakerData Speakers { get; } = new();
    }
}
