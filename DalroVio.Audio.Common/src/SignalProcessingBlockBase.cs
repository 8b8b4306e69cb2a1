/*
 * Base for lockable blocks that own observable lists of signal inputs and outputs. Subclasses fill
 * the lists through GenerateInputs and GenerateOutputs. Initialization runs the block's own setup
 * before each input and output. Teardown disposes the items, then empties and nulls both lists.
 */
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common
{
	public abstract class SignalProcessingBlockBase : LockableBlockBase, ISignalProcessingBlock
	{
		#region Private Fields

		private ObservableCollection<ISignalInput> m_inputs = new ObservableCollection<ISignalInput>();
		private ObservableCollection<ISignalOutput> m_outputs = new ObservableCollection<ISignalOutput>();

		#endregion

		#region Public Properties

		public virtual int InputsNumber
		{
			get
			{
				// Yields 0 once the list is null, as it is after DisposeReferences.
				return Inputs != null ? Inputs.Count : 0;
			}
		}

		public ObservableCollection<ISignalInput> Inputs
		{
			get
			{
				return m_inputs;
			}
			protected set
			{
				// Raises no change notification when the same list is assigned again.
				if (Equals(value, m_inputs))
				{
					return;
				}
				m_inputs = value;
				OnPropertyChanged("Inputs");
			}
		}

		public virtual int OutputsNumber
		{
			get
			{
				return Outputs != null ? Outputs.Count : 0;
			}
		}

		public ObservableCollection<ISignalOutput> Outputs
		{
			get
			{
				return m_outputs;
			}
			protected set
			{
				if (Equals(value, m_outputs))
				{
					return;
				}
				m_outputs = value;
				OnPropertyChanged("Outputs");
			}
		}

		#endregion

		#region Constructor

		protected SignalProcessingBlockBase(string blockId, IComponentContainer parent) : this(blockId, null, parent)
		{
		}

		/// <summary>
		/// This constructor is mainly for convenience.
		/// </summary>
		/// <param name="blockId"></param>
		/// <param name="components"></param>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		protected SignalProcessingBlockBase(string blockId, IEnumerable<IComponent> components, IComponentContainer parent, string name = null, string description = null) 
			: base(blockId, components, parent, name, description)
		{
		}

		#endregion

		#region Methods

		protected override void DisposeComponents()
		{
			var ins = m_inputs;
			if (ins != null)
			{
				// Only items that implement IDisposable are disposed; the rest are left as they
				// are.
				foreach (var input in ins.OfType<IDisposable>())
				{
					input.Dispose();
				}
			}

			var outs = m_outputs;
			if (outs != null)
			{
				foreach (var output in outs.OfType<IDisposable>())
				{
					output.Dispose();
				}
			}
			base.DisposeComponents();
		}

		protected override void DisposeReferences()
		{
			// Iterates over a copy because removing from the list being enumerated would throw;
			// each removal raises its own collection change.
			foreach (var input in m_inputs.ToList())
			{
				m_inputs.Remove(input);
			}
			m_inputs = null;

			foreach (var output in m_outputs.ToList())
			{
				m_outputs.Remove(output);
			}
			m_outputs = null;
			base.DisposeReferences();
		}

		protected override void InnerInitialize()
		{
			base.InnerInitialize();
			// Inputs and Outputs are null after DisposeReferences, so this must run before
			// teardown.
			foreach (var input in Inputs)
			{
				input.Initialize();
			}
			foreach (var output in Outputs)
			{
				output.Initialize();
			}
		}

		public virtual void GenerateInputs(int numberOfInputs)
		{
			for (int i = 0; i < numberOfInputs; i++)
			{
				// Names are the loop index as text, so a second call appends items named from "0"
				// again; a count of zero or less adds nothing.
				Inputs.Add(new GenericSignalInput(i.ToString(), null, this));
			}
		}

		public virtual void GenerateOutputs(int numberOfOutputs)
		{
			for (int i = 0; i < numberOfOutputs; i++)
			{
				Outputs.Add(new GenericSignalOutput(i.ToString(), null, this));
			}
		}

		#endregion
	}
}
