/*
 * Abstract base for graphic component entity models. It fixes the manufacturer, category,
 * description and device family that every such model shares, marks the models hidden and reports
 * their entities as not detailed. Subclasses supply the name, the identifiers and entity creation.
 */
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.GraphicComponents.Models
{
    /// <summary>
    /// Is the base graphic component model.
    /// </summary>
    public abstract class BaseGraphicComponentModel : BaseEntityModel, IGraphicComponentModel
    {
        #region Properties (Overrides)

        /// <inheritdoc />
        public override string Manufacturer
        {
            get { return "Components"; }
        }

        /// <inheritdoc />
        public override string Category
        {
            get { return "Graphics"; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return "A graphic component"; }
        }

        /// <inheritdoc />
        public override bool AreEntitiesDetailed
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool AreEntitiesDetailedFromWidget
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override IDeviceFamily DeviceFamily
        {
            // Every graphic component model returns the same family object, which
            // GraphicComponentModelFamily.Istance creates on first access and then reuses.
            get { return GraphicComponentModelFamily.Istance; }
        }

        /// <inheritdoc />
        public sealed override string CompatibilityId
        {
            // Sealed, so in every subclass the compatibility id is exactly its UniqueId, e.g.
            // CONNECTION_PATH for ConnectionPathModel.
            get { return UniqueId; }
        }

        /// <inheritdoc />
        public override bool IsHidden
        {
            get { return true; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new instance of <see cref="BaseGraphicComponentModel"/>.
        /// </summary>
        protected BaseGraphicComponentModel()
        {
        }

        #endregion
    }
}
