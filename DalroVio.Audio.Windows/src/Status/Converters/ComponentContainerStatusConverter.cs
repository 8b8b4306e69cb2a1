/*
 * Chooses a status converter from a fixed table and runs it on an entity's status. The table key
 * is the source and destination identifier joined by an underscore, and identifiers come either as
 * symbolic names or as family number strings. Convert and SupportConversion rewrite equal
 * identifiers the same way before the lookup. Pairs missing from the table are reported as
 * unsupported, and Convert then returns the entity's status unchanged.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Windows.Status.Converters
{
	[Export(typeof (IComponentContainerStatusConverter))]
	public class ComponentContainerStatusConverter : IComponentContainerStatusConverter
	{
		#region Const

		/// <summary>
		/// Symbolic identifiers. GROUP_NEW appears only as a destination, reached when a GROUP to
		/// GROUP pair is rewritten.
		/// </summary>
		private const string DSP4          = "DSP4";
        private const string KSERIES       = "KSERIES";
        private const string GROUP         = "GROUP";
        private const string GROUP_NEW     = "GROUP_NEW";
        private const string FLEXA         = "FLEXA";

        /// <summary>
        /// Family identifiers are kept as strings and take part only in exact string matches on the
        /// lookup key.
        /// </summary>
        private const string DSP4_FAMILY       = "1600256619";
        private const string KSERIES_FAMILY    = "-4261834";
        private const string GROUP_FAMILY      = "-731253241";
        private const string FLEXA_FAMILY      = "-1028161494";
        private const string UNICA_FAMILY      = "-65765054";
        private const string M_SERIES_D_FAMILY = "-645590089";
        private const string M_SERIES_Q_FAMILY = "-161811923";
        
        #endregion

		#region Private fields

        /// <summary>
        /// Maps "source_destination" keys to shared converter instances. The map is filled once in
        /// the constructor and only read after that.
        /// </summary>
        private readonly Dictionary<string, BaseComponentContainerStatusConverter> m_availableConverters;

        #endregion

        #region Ctor

        [ImportingConstructor]
        public ComponentContainerStatusConverter()
        {
            // The order within a key matters. FLEXA_FAMILY to GROUP_FAMILY maps to
            // NoConversionConverter, while GROUP_FAMILY to FLEXA_FAMILY maps to
            // KSeriesToXSeriesStatusConverter. Some pairs, such as the two M-series families, are
            // listed in both directions.
            m_availableConverters = new Dictionary<string, BaseComponentContainerStatusConverter>
            {
                {$"{ DSP4_FAMILY }_{ KSERIES_FAMILY }", NoConversionConverter.Istance                   },
                {$"{ DSP4_FAMILY }_{ GROUP_FAMILY }",   KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup
                {$"{ DSP4_FAMILY }_{ FLEXA_FAMILY }",   KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ DSP4 }_{ KSERIES }",               NoConversionConverter.Istance                   },
                {$"{ DSP4 }_{ GROUP }",                 KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup
                {$"{ DSP4 }_{ FLEXA }",                 KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ KSERIES_FAMILY }_{ GROUP_FAMILY }",KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup //min6
                {$"{ KSERIES_FAMILY }_{ FLEXA_FAMILY }",KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ KSERIES }_{ GROUP }",              KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup //min6
                {$"{ KSERIES }_{ FLEXA }",              KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ GROUP_FAMILY }_{ FLEXA_FAMILY }",  KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ GROUP }_{ FLEXA }",                KSeriesToXSeriesStatusConverter.Istance         }, //no more basicgroup

                {$"{ GROUP }_{ GROUP_NEW }",            GroupKSeriesToGroupXSeriesConverter.Istance     }, //basicgroup to group
                {$"{ M_SERIES_D_FAMILY }_{ M_SERIES_Q_FAMILY }",     NoConversionConverter.Istance      },
                {$"{ M_SERIES_Q_FAMILY }_{ M_SERIES_D_FAMILY }",     NoConversionConverter.Istance      },
                {$"{ FLEXA_FAMILY }_{ GROUP_FAMILY }",               NoConversionConverter.Istance      },
                {$"{ UNICA_FAMILY }_{ GROUP_FAMILY }",               NoConversionConverter.Istance      },
                {$"{ FLEXA_FAMILY }_{ UNICA_FAMILY }",               NoConversionConverter.Istance      },
                {$"{ UNICA_FAMILY }_{ FLEXA_FAMILY }",               NoConversionConverter.Istance      },
                {$"{ FLEXA }_{ GROUP }",                             NoConversionConverter.Istance      },
            };
        }

        #endregion


		#region IComponentContainerStatusConverter implementation

		public BaseStatus Convert(AudioSystemStatusEntity entry, string sourceId, string destinationId)
		{
            // Equal identifiers mean there is nothing to convert, except for groups. GROUP or
            // GROUP_FAMILY on both sides becomes the GROUP to GROUP_NEW pair. For example,
            // (GROUP_FAMILY, GROUP_FAMILY) builds the key "GROUP_GROUP_NEW", which selects
            // GroupKSeriesToGroupXSeriesConverter.
            if (sourceId == destinationId)
            {
                if (sourceId == GROUP)
                    destinationId = GROUP_NEW;
                else if (sourceId == GROUP_FAMILY) { sourceId = GROUP; destinationId = GROUP_NEW; }
                else
                     return entry.Status;
            }    
		
            // For example, ("KSERIES", "FLEXA") gives "KSERIES_FLEXA", which selects
            // KSeriesToXSeriesStatusConverter.
            var key = $"{sourceId}_{destinationId}";
            
            
            // An unknown pair is not an error: the caller gets the original status object back.
            if (!m_availableConverters.ContainsKey(key))
                return entry.Status;
            
			var selectedConverter = m_availableConverters[key];

			return selectedConverter.Convert(entry);
		}

		public bool SupportConversion(string sourceId, string destinationId)
		{
            // Same rewrite as Convert, but a non-group identifier paired with itself returns false
            // here, while Convert returns the status as is for that pair.
            if (sourceId == destinationId)
            {
                if (sourceId == GROUP)
                    destinationId = GROUP_NEW;
                else if (sourceId == GROUP_FAMILY) { sourceId = GROUP; destinationId = GROUP_NEW; }
                else
                     return false;
            } 
		
            var key = $"{sourceId}_{destinationId}";
            
            return m_availableConverters.ContainsKey(key);
		}

		#endregion
	}
}
