using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Common
{
	/// <summary>
	/// Acts as a block that will do all the signal processing for a single channel (not stereo, nor mono!), hence the name "LINE"
	/// A block of these can be added to the LINE ARRAY and an "Amplifier" (or whatever needs signal processing) can have more 
	/// than one such LINE ARRAY, creating an array of arrays (matrix) of signal blocks
	/// </summary>
	public class SignalProcessingLine : GenericProcessingBlock, ISignalProcessingLine
	{
		public ISignalInput Input
		{
			get
			{
				// The first input and first output stand for the line; these return null when no
				// ports exist or the block has been disposed.
				return Inputs?.FirstOrDefault();
			}
		}

		public ISignalOutput Output
		{
			get
			{
				return Outputs?.FirstOrDefault();
			}
		}

		public SignalProcessingLine(string blockId, IComponentContainer parent, int numInput = 1, int numOutput = 1) 
			: this(blockId, null, parent, numInput, numOutput)
		{

		}

		public SignalProcessingLine(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, int numInput = 1, int numOutput = 1)
			: base(blockId, components, parent)
		{
			// Ports are generated after the base constructor; by default this makes one input and
			// one output.
			GenerateInputs(numInput);
			GenerateOutputs(numOutput);
		}
	}
}
