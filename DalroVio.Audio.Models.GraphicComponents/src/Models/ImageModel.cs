using System;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.GraphicComponents.Models
{
    /// <summary>
    /// Is the entity model for an Image.
    /// </summary>
    public class ImageModel : BaseGraphicComponentModel, IImageModel
    {
        #region Properties

        /// <inheritdoc />
        public override string Name
        {
            get { return "Image"; }
        }

        /// <inheritdoc />
        public override string ShortName
        {
            get { return "Image"; }
        }

        /// <inheritdoc />
        public override string UniqueId
        {
            // Acts as the compatibility id through the base class.
            get { return "IMAGE"; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new instance of <see cref="ImageModel"/>.
        /// </summary>
        public ImageModel()
        {
        }

        #endregion

        /// <summary>
        /// Must create the same type that GetCreateEntityType reports.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new ImageEntity(this, id);
        }

        /// <inheritdoc />
        public override Type GetCreateEntityType()
        {
            return typeof(ImageEntity);
        }
    }
}
