/*
 * Turns a BasicGroup status into a "group" status with renamed registry keys. When an input
 * equalizer child exists, it also adds that child's polarity, gain and delay, plus an "eq"
 * sub-status of converted bands. Statuses already in the new form pass through unchanged, and any
 * other status goes to the inherited converter. The constructor is private, so the single lazily
 * created Istance is shared.
 */
using System.Linq;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using System.Windows.Controls;

namespace DalroVio.Audio.Windows.Status.Converters
{
	public class GroupKSeriesToGroupXSeriesConverter : KSeriesToXSeriesStatusConverter
	{
		#region Public static properties

		public static GroupKSeriesToGroupXSeriesConverter Istance => 
					   m_istance ?? (m_istance = new GroupKSeriesToGroupXSeriesConverter());
		private static GroupKSeriesToGroupXSeriesConverter m_istance;

		#endregion

		#region Ctor

		private GroupKSeriesToGroupXSeriesConverter()
		{
			
		}

		#endregion

        #region Public methods

        public override BaseStatus Convert(AudioSystemStatusEntity entry)
        {
            // A "group" status that already has mute and gain is returned unchanged, so running
            // the converter twice does no harm.
            if (entry.Status.Registry.ContainsKey("mute") && 
                 entry.Status.Registry.ContainsKey("gain") && 
                 entry.Status.Id == "group")
            {
                return entry.Status;
            }
            
            if (entry.Status.Id != "BasicGroup")
                return base.Convert(entry);

            var status = new BaseStatus { Id = "group"};
            status.Registry["mute"] = entry.Status.Registry["BasicGroup_Mute"];
            // This gain is replaced below by the input equalizer gain when that child is present.
            status.Registry["gain"] = entry.Status.Registry["BasicGroup_Outputattenuation"];
            
            if (entry.Status.Registry.TryGetValue("BasicGroup_", out var orientation))
                status.Registry["orientation"] = (Orientation)orientation;

            var inputEq = entry.ChildrenStatus.FirstOrDefault(x => x.Id == "InputEqualizerBasicGroup");
            if (inputEq != null)
            {
                status.Registry["polarity"] = inputEq.Registry["InputEqualizer_"];
                status.Registry["gain"] = inputEq.Registry["InputEqualizer_Inputequalizergain"];
                status.Registry["delay"] = inputEq.Registry["InputEqualizer_Inputequalizerdelay"];
                
                var bands = new BaseStatus { Id = "eq" };
                // Every child other than the input equalizer is treated as a band, converted with
                // the inherited convertInputEq and stored under its own Id. If two bands share an
                // Id, only the last one is kept.
                foreach (var child in entry.ChildrenStatus.Where(x => x.Id != "InputEqualizerBasicGroup"))
                {
                    var band = new BaseStatus();
                    convertInputEq(ref band, new AudioSystemStatusEntity() { Status = child } );
                    bands.Registry[band.Id] = band;
                }
                
                status.Registry[bands.Id] = bands;
            }
            
            if (entry.Status.Registry.TryGetValue("Entities", out var entities))
            {
	            status.Registry["Entities"] = entities;
            }
            
            return status;
        }

        #endregion
	}
}
