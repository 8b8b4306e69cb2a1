/*
 * Model for the connection path graphic component: it adds the name, short name and unique id
 * CONNECTION_PATH on top of the shared graphic component defaults, and builds ConnectionPathEntity
 * instances.
 */
using System;
using DalroVio.Controls.Interfaces;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.GraphicComponents.Models
{
    /// <summary>
    /// Is the entity mode for a Connection Path.
    /// </summary>
    public class ConnectionPathModel : BaseGraphicComponentModel, IConnectionPathModel
    {
        #region Properties

        /// <inheritdoc />
        public override string Name
        {
            get { return "Connection Path"; }
        }

        /// <inheritdoc />
        public override string ShortName
        {
            get { return "Con. Path"; }
        }

        /// <inheritdoc />
        public override string UniqueId
        {
            get { return "CONNECTION_PATH"; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new instance of <see cref="ConnectionPathModel"/>.
        /// </summary>
        public ConnectionPathModel()
        {
        }

        #endregion

        /// <summary>
        /// Hands this model and the optional id to the new entity; GetCreateEntityType must keep
        /// naming the same type that is built here.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new ConnectionPathEntity(this, id);
        }

        /// <inheritdoc />
        public override Type GetCreateEntityType()
        {
            return typeof(ConnectionPathEntity);
        }
    }
}
