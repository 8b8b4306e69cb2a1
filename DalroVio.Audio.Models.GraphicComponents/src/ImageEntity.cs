using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Globalization;
using DalroVio.Utilities;

namespace DalroVio.Audio.Models.GraphicComponents
{
	/// <summary>
	/// An entity linked to <see cref="Models.ImageModel" />.
	/// </summary>
	public class ImageEntity : BaseGraphicComponentEntity, IImageEntity
	{
		#region ImageSource

		private string m_imageSource;

		/// <inheritdoc />
		public string ImageSource
		{
			get => m_imageSource;
			set
			{
				// Null or empty input is replaced with the placeholder text, so ImageSource is
				// never null or empty after a set.
				if (string.IsNullOrEmpty(value))
					value = "cannot be empty or null";

				// Setting the same value raises no PropertyChanged notification.
				if (m_imageSource == value)
					return;

				m_imageSource = value;
				OnPropertyChanged(nameof(ImageSource));
			}
		}

		#endregion

		#region ImageOpacity

		/// <inheritdoc />
		public IEditableComponent<double> ImageOpacity { get; private set; }

		#endregion

		#region IGraphicComponentEntity

		/// <inheritdoc />
		public override bool IgnoreAutopositioning => true;

		#endregion

		/// <inheritdoc />
		public ImageEntity(IEntityModel model, Guid? id)
			: base(model, id)
		{
			// Assigned to the field directly, so constructing the entity raises no PropertyChanged
			// notification.
			m_imageSource = "cannot be empty or null";
			ImageOpacity = new EditableComponent<double>(this,
				new NumericalChangeableStateDetails(
					defaultValue: 1,
					minimum: 0,
					maximum: 1,
					smallChange: 0.01,
					largeChange: 0.5,
					unitMeasure: UnitMeasure.None))
			{
				Name = nameof(ImageOpacity)
			};
		}

		/// <inheritdoc />
		protected override IEnumerable<IComponent> GetComponents()
		{
			foreach (IComponent component in base.GetComponents())
				yield return component;

			yield return ImageOpacity;
		}

		/// <inheritdoc />
		protected override string GetContainerName() => "IMAGE_ENTITY";

		#region IStatusAware

		/// <inheritdoc />
		public override BaseStatus GetStatus(StatusOperation operation = StatusOperation.None)
		{
			// We call the base class first
			var status = base.GetStatus(operation);

			string filePath = ImageSource;

			// The file contents, not the path, go into the status, so a restore works even when
			// the original file is gone; a missing file adds no bytes.
			if (!string.IsNullOrWhiteSpace(filePath) && System.IO.File.Exists(filePath))
				status.Registry.Add("ImageBytes", System.IO.File.ReadAllBytes(filePath));

			return status;
		}

		/// <summary>
		/// Override when restoring inner object status.
		/// </summary>
		/// <param name="status">Status of the object to restore.</param>
		/// <param name="operation">Operation context (i.e. redo, undo, etc.).</param>
		/// <remarks>
		/// <para>If the operation context is important to determinate what exactly to restore
		/// you must inherits <see cref="StatusOperation" />.</para>
		/// </remarks>
		protected override void InnerSetStatus(BaseStatus status, StatusOperation operation = StatusOperation.None)
		{
			// The source is reset first, so a status without image bytes leaves the placeholder
			// instead of the previous image.
			ImageSource = "cannot be empty or null";
			status.RestoreProperty<byte[]>("ImageBytes", (value) =>
			{
				// The bytes are turned back into a file path through the image cache, so the
				// restored path can differ from the one that was saved.
				ImageSource = ImagesCacheManager.Instance.GetImageFilePath(value);
			});

			// The image is restored before the base status, so size and rotation are applied after
			// the source changes.
			base.InnerSetStatus(status, operation);
		}

		#endregion
	}
}
