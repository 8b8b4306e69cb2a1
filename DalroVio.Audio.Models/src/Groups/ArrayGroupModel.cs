/*
 * Describes the array group kind with a fixed name, description, unique id and Array group type,
 * and serves as its factory.
 */
using System;
using DalroVio.Entities;
using DalroVio.Windows.Grouping;

namespace DalroVio.Audio.Models.Groups
{
    public class ArrayGroupModel : AdvancedGroupModel
    {
        #region Constants

        /// <summary>
        /// Also returned by UniqueId.
        /// </summary>
        public const string UNIQUE_ID = "ARRAY_GROUP";

        #endregion

        #region Public Properties

        public override string Name
        {
            get { return "Array Group"; }
        }

        public override GroupModelType GroupType
        {
            get { return GroupModelType.Array; }
        }

        public override string Description
        {
            get { return "A group used to control output attenuation, mute and input processing parameters"; }
        }

        public override string UniqueId
        {
            get { return UNIQUE_ID; }
        }
        #endregion

        #region Public Functions

        /// <summary>
        /// Builds an ArrayGroup tied to this model, passing the optional id through unchanged.
        /// </summary>
        public override IEntity CreateEntity(Guid? guid)
        {
            return new ArrayGroup(this, guid);
        }

        #endregion
    }
}
