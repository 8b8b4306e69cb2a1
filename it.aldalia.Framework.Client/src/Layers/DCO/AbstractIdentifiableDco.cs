/*
 * Adds identity to the DTO wrapper. The typed and untyped Id read and write the wrapped DTO's
 * IdAsObject through its IEntityDTO interface by reflection, and GetHashCode uses that id once it
 * is no longer the default.
 */
using System;
using it.aldalia.Framework.Commons;
using it.aldalia.Util.Reflection;

namespace it.aldalia.Framework.Client.Layers.DCO
{
    public class AbstractIdentifiableDco<TId, TDto> : AbstractDco<TDto>, IIdentifiableDco<TId, TDto>
    {
        #region IIdentifiable Members

        TId IIdentifiableDco<TId>.Id
        {
            get
            {
                // TDto must implement an interface named IEntityDTO with an IdAsObject property
                // whose value casts to TId.
                return (TId)typeof(TDto).GetInterface("IEntityDTO").GetProperty("IdAsObject").GetValue(((IEntityWrapper<TDto>)this).WrappedEntity, null);
            }
            set
            {
                typeof(TDto).GetInterface("IEntityDTO").GetProperty("IdAsObject").SetValue(((IEntityWrapper<TDto>)this).WrappedEntity, value, null);
            }
        }


        object IIdentifiableDco.Id
        {
            get
            {
                return ((IIdentifiableDco<TId>)this).Id;
            }
            // The untyped setter casts, so a value that can't be converted to TId throws
            // InvalidCastException.
            set
            {
                ((IIdentifiableDco<TId>)this).Id = (TId)value;
            }
        }

        #endregion


        /// <summary>
        /// While the id is null or default, the base hash is used. Assigning an id changes the
        /// hash, so an object shouldn't sit in a hash-based collection across that assignment.
        /// </summary>
        public override int GetHashCode()
        {
            if (IsNullOrDefault(((IIdentifiableDco<TId>)this).Id))
                return base.GetHashCode();
            else
                return ((IIdentifiableDco<TId>)this).Id.GetHashCode();
        }

        private static bool IsNullOrDefault(TId value)
        {
            return object.Equals(value, default(TId));
        }
    }
}
