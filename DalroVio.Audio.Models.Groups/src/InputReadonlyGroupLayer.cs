using System.Collections.Generic;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Entities.Groups;
using DalroVio.Entities;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.Groups
{
	/// <summary>
	/// Read-only view, on a device's input equalizer, of a layer of a group equalizer. The filters
	/// come from the reference layer (the device layer the group layer is merged into); the linked
	/// group layer supplies the naming.
	/// </summary>
	public class InputReadonlyGroupLayer : ReadOnlyLayer, IStatusAgnostic, ILinkedReadOnlyLayer
	{
		#region Properties

		/// <summary>
		/// Requires LinkSourceLayer.Equalizer to be an IGroupEqualizer.
		/// </summary>
		public override string Description => ((IGroupEqualizer)LinkSourceLayer.Equalizer).Group.Name;

		public override string Title => "Group - " + ((IGroupEqualizer)LinkSourceLayer.Equalizer).Group.Name;

		public ILayer LinkSourceLayer { get; }

		public ILayer LinkTargetLayer => ReferenceLayer;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InputReadonlyGroupLayer" /> class.
		/// </summary>
		/// <param name="groupLayerReference">the group layer this layer is linked to.</param>
		/// <param name="referenceLayer">the layer where the values come from.</param>
		/// <param name="blockDesc">the description of the layer</param>
		/// <param name="components">the components of the layer</param>
		/// <param name="table">the table</param>
		/// <param name="filterPerLayer">the filter per layer</param>
		/// <param name="parent">the parent of this object</param>
		public InputReadonlyGroupLayer(ILayer groupLayerReference, Layer referenceLayer, string blockDesc, IEnumerable<IComponent> components,
			IDictionary<uint, uint> table, int filterPerLayer, IComponentContainer parent)
			: base(referenceLayer, blockDesc, components, table, filterPerLayer, parent)
		{
			LinkSourceLayer = groupLayerReference;
		}

		#endregion
	}
}
