using DalroVio.Audio.Common;
using static DalroVio.Audio.Common.Constants;
using DalroVio.Audio.Common.Flexa.Nota;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Flexa.Nota.Models;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Generic;
using Project4221.Proto.NotaPreset;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;

namespace DalroVio.Audio.Models.Flexa.Nota
{
	public class NotaEntity : FlexaRackAmplifier
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NotaEntity"/> class.
		/// </summary>
		/// <param name="model">The model.</param>
		/// <param name="id">The identifier.</param>
		public NotaEntity(FlexaBasedModel model, Guid? id) : this(model, id, model.NumberOfInputChannels, model.NumberOfOutputChannels) {}

        public NotaEntity(FlexaBasedModel model, Guid? id, int inputChannels, int outputChannels) : base(model, id, inputChannels, outputChannels) { }

		#region Private methods

		#region "Initialization"

		protected override void InitializeComponents()
		{
			base.InitializeComponents();

			// Replaces the state details so the dBu meter option defaults to false; the null check
			// skips devices without an input source.
			InputSource?.ShowDigitalMetersInDbu.UpdateStateDetails(new BooleanStateDetails(false, EnumerableValueCoercer.CreateBooleanCoercer(false)));
		}

		protected override void RegisterOperations()
		{
			base.RegisterOperations();
			// Adds a handler for value reads on top of the operations the base class registers, so
			// the base call must come first.
			Register(typeof(GetValueOperation), OperationHandler);
		}

		#endregion "Initialization"

		#endregion Private methods



		#region Presets

		/// <summary>
		/// The default unity stored in database for a specific FAD is always related to the original device.
		/// After the device is created, this method will update the SP dictionary default values by extracting them directly from each device component.
		/// </summary>
		/// <param name="dictionary">The dictionary.</param>
		public override void EnsureSpeakerPresetDefaultValues(Dictionary<string, string> dictionary)
		{
			foreach (var way in Ways)
			{
				// Each way writes two keys, peak and voltage limiter thresholds, indexed by its
				// global index, so ways with distinct indexes never collide; existing entries are
				// overwritten with the component defaults.
				string key = $"speaker.0.WaysStauses.ways.{way.GlobalIndex}.peaklimiter.threshold";
				dictionary[key] = way.PeakLimiter.Threshold.StateDetails.Default.ToString();

				key = $"speaker.0.WaysStauses.ways.{way.GlobalIndex}.voltagelimiter.threshold";
				dictionary[key] = way.RMSLimiter.Threshold.StateDetails.Default.ToString();
			}

			// Runs after the per-way entries, so any value the base class writes for the same keys
			// wins.
			base.EnsureSpeakerPresetDefaultValues(dictionary);
		}

		#endregion Presets

		public override IEnumerable<IEditableComponent> GetPteFileValidComponents()
		{
			// Only components inside a block whose path resolves to an area in the Nota memory map
			// go into preset files; anything unmapped is left out.
			return FindComponents<IEditableComponent>(c => c.Container is IBlock && NotaMemoryMap.Map.ToMemoryArea(c.GetComponentPath()) != null);
		}

		public override bool TryGenerateSnapshot(Stream stream, string snapshotName = "4221Status", bool includeGroups = false)
		{
			try
			{
				// The snapshot is the protobuf preset, so snapshotName and includeGroups have no
				// effect on the output.
				NonVolatileParameters preset = NotaProtobufPresetHelper.GetNotaPreset(this);
				Serializer.Serialize<NonVolatileParameters>(stream, preset);
				return true;
			}
			catch (Exception e)
			{
				// Any failure while building or writing is logged and reported as false rather
				// than thrown; the stream may already hold partial data.
				LogManager.WriteError(e.GetLogMessage("Exception on Nota try generate snapshot"));
				return false;
			}
		}
	}
}
