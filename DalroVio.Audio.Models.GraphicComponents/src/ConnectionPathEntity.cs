/*
 * Describes a drawn link between two points: two anchor ids, a source point, a target point and an
 * ordered list of break points. Each value is an editable component owned by this entity and named
 * after its property. The constructor builds them with defaults, and GetComponents yields them
 * after the base components. IgnoreAutopositioning returns true here, where the base class returns
 * false. Status save and restore come from the base class, which stores the side flag and the size
 * and angle values.
 */
using System;
using System.Collections.Generic;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Graphics;

namespace DalroVio.Audio.Models.GraphicComponents
{
	/// <summary>
	/// Entity for graphic connection path component.
	/// </summary>
	public class ConnectionPathEntity : BaseGraphicComponentEntity, IConnectionPathEntity
	{
		#region SourceAnchorId

		/// <inheritdoc />
		public IEditableComponent<string> SourceAnchorId { get; }

		#endregion

		#region TargetAnchorId

		/// <inheritdoc />
		public IEditableComponent<string> TargetAnchorId { get; }

		#endregion

		#region SourcePoint

		/// <inheritdoc />
		public IEditableComponent<Point> SourcePoint { get; }

		#endregion

		#region TargetPoint

		/// <inheritdoc />
		public IEditableComponent<Point> TargetPoint { get; }

		#endregion

		#region BreakPoints

		/// <inheritdoc />
		public IEditableComponent<IReadOnlyList<Point>> BreakPoints { get; }

		#endregion

		#region IGraphicComponentEntity

		/// <inheritdoc />
		public override bool IgnoreAutopositioning => true;

		#endregion

		/// <inheritdoc />
		public ConnectionPathEntity(IEntityModel model, Guid? id)
			: base(model, id)
		{
			// Both anchor ids start as null.
			SourceAnchorId = new EditableComponent<string>(this, new StateDetails<string>(null))
			{
				Name = nameof(SourceAnchorId)
			};

			TargetAnchorId = new EditableComponent<string>(this, new StateDetails<string>(null))
			{
				Name = nameof(TargetAnchorId)
			};

			// Both end points start at the origin (0, 0).
			SourcePoint = new EditableComponent<Point>(this,
				new StateDetails<Point>(new Point(0, 0)))
			{
				Name = nameof(SourcePoint)
			};

			TargetPoint = new EditableComponent<Point>(this,
				new StateDetails<Point>(new Point(0, 0)))
			{
				Name = nameof(TargetPoint)
			};
			// Break points start as an empty list, so a new path has no intermediate points.
			BreakPoints = new EditableComponent<IReadOnlyList<Point>>(this,
				new StateDetails<IReadOnlyList<Point>>(new List<Point>()))
			{
				Name = nameof(BreakPoints)
			};
		}

		/// <inheritdoc />
		protected override IEnumerable<IComponent> GetComponents()
		{
			// Base components come first, then this entity's five in a fixed order.
			foreach (IComponent component in base.GetComponents())
				yield return component;

			yield return SourceAnchorId;

			yield return TargetAnchorId;

			yield return SourcePoint;

			yield return TargetPoint;

			yield return BreakPoints;
		}
	}
}
