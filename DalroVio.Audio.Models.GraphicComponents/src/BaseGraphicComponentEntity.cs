using System;
using static DalroVio.Controls.Designer.DesignerBoxItem;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;

namespace DalroVio.Audio.Models.GraphicComponents
{
	/// <summary>
	/// Base entity for all graphic components.
	/// </summary>
	public abstract class BaseGraphicComponentEntity : NotRemoteableEntity, IGraphicComponentEntity,
		ISizeAware, IRotationAware
	{
		#region IsSpeakerSide

		/// <inheritdoc />
		public bool IsSpeakerSide { get; set; }

		#endregion

		#region IGraphicComponentEntity

		/// <inheritdoc />
		public virtual bool IgnoreAutopositioning => false;

		#endregion

		#region IRotationAware

		/// <inheritdoc />
		double IRotationAware.Angle { get; set; }

		/// <inheritdoc />
		bool IRotationAware.IsAngleValid { get; set; }

		#endregion

		#region ISizeAware

		/// <inheritdoc />
		double ISizeAware.Width { get; set; }

		/// <inheritdoc />
		bool ISizeAware.IsWidthValid { get; set; }

		/// <inheritdoc />
		double ISizeAware.Height { get; set; }

		/// <inheritdoc />
		bool ISizeAware.IsHeightValid { get; set; }

		#endregion

		/// <summary>
		/// Base constructor.
		/// </summary>
		/// <param name="model">Entity model.</param>
		/// <param name="id">Instance identifier.</param>
		protected BaseGraphicComponentEntity(IEntityModel model, Guid? id)
			: base(model, id)
		{
		}

		/// <summary>
		/// Method that can be used to retrieve the designer box item status registry.
		/// </summary>
		/// <param name="status">Status where registry has to be added.</param>
		protected void FillDesignerBoxItemStatus(BaseStatus status)
		{
			// For DesignerBoxItem parameter
			var sizeAware = (ISizeAware)this;
			// Keys use the "DesignerBoxItem." prefix and must match the names read back in
			// SetDesignerBoxItemStatus, or saved size and rotation are lost on restore.
			status.Registry["DesignerBoxItem.Width"] = sizeAware.Width;
			status.Registry["DesignerBoxItem.IsWidthValid"] = sizeAware.IsWidthValid;
			status.Registry["DesignerBoxItem.Height"] = sizeAware.Height;
			status.Registry["DesignerBoxItem.IsHeightValid"] = sizeAware.IsHeightValid;
			var rotationAware = (IRotationAware)this;
			status.Registry["DesignerBoxItem.Angle"] = rotationAware.Angle;
			status.Registry["DesignerBoxItem.IsAngleValid"] = rotationAware.IsAngleValid;
		}

		/// <summary>
		/// Method that can be used to set the designer box item status registry.
		/// </summary>
		/// <param name="status">Status which can be check for registry.</param>
		protected void SetDesignerBoxItemStatus(BaseStatus status)
		{
			var sizeAware = (ISizeAware)this;

			// Each key is applied only when present with the expected type, so a status saved
			// without size data leaves the current width and height unchanged.
			if (status.Registry.TryGetValue("DesignerBoxItem.Width", out double width))
				sizeAware.Width = width;

			if (status.Registry.TryGetValue("DesignerBoxItem.Height", out double height))
				sizeAware.Height = height;

			if (status.Registry.TryGetValue("DesignerBoxItem.IsWidthValid", out bool isWidthValid))
				sizeAware.IsWidthValid = isWidthValid;

			if (status.Registry.TryGetValue("DesignerBoxItem.IsHeightValid", out bool isHeightValid))
				sizeAware.IsHeightValid = isHeightValid;

			var rotationAware = (IRotationAware)this;

			// Angle and its validity flag are restored independently, so a status holding only one
			// of them keeps the other as it was.
			if (status.Registry.TryGetValue("DesignerBoxItem.Angle", out double angle))
				rotationAware.Angle = angle;

			if (status.Registry.TryGetValue("DesignerBoxItem.IsAngleValid", out bool isAngleValid))
				rotationAware.IsAngleValid = isAngleValid;
		}

		#region IStatusAware

		/// <inheritdoc />
		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			// Side and box data are added after the base registry is filled, so these keys
			// overwrite any base entry with the same name.
			var status = base.GetStatus(operation);

			// For side info
			status.Registry[nameof(IsSpeakerSide)]
				= IsSpeakerSide;

			FillDesignerBoxItemStatus(status);

			return status;
		}

		/// <inheritdoc />
		protected override void InnerSetStatus(BaseStatus status,
			StatusOperation operation = StatusOperation.None)
		{
			// IsSpeakerSide is written by GetStatus and read back here when present, so restoring a status
			// applies the saved side value.
			base.InnerSetStatus(status, operation);

			if (status.Registry.TryGetValue(nameof(IsSpeakerSide), out bool isSpeakerSide))
				IsSpeakerSide = isSpeakerSide;

			SetDesignerBoxItemStatus(status);
		}

		#endregion
	}
}
