using System;
using DalroVio.Audio.Common.Windows.Interfaces;
using DalroVio.Audio.Models.GraphicComponents.Models;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.GraphicComponents
{
    /// <summary>
    /// Is the entity model for a Note.
    /// </summary>
    public class NoteModel : BaseGraphicComponentModel, INoteModel
    {
        #region Properties

        /// <inheritdoc />
        public override string Name
        {
            get { return "Note"; }
        }

        /// <inheritdoc />
        public override string ShortName
        {
            get { return "Note"; }
        }

        /// <inheritdoc />
        public override string UniqueId
        {
            // Acts as the compatibility id through the base class.
            get { return "NOTE"; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Construct a new instance of <see cref="NoteModel"/>.
        /// </summary>
        public NoteModel()
        {
        }

        #endregion

        /// <summary>
        /// Must create the same type that GetCreateEntityType reports.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new NoteEntity(this, id);
        }

        /// <inheritdoc />
        public override Type GetCreateEntityType()
        {
            return typeof(NoteEntity);
        }
    }
}
