/*
 * Holds one wrapped entity of type T behind both the typed and the untyped IEntityWrapper
 * interfaces. Every assignment goes through one validating setter, where subclasses can veto a
 * value in VerifyEntityType and react to a change in OnWrappedEntityChanged.
 */
using System;

namespace it.aldalia.Framework.Commons
{
    [Serializable]
    public abstract class AbstractEntityWrapper<T> : IEntityWrapper<T>
    {
        /// <summary>
        /// Excluded from binary serialization, and both properties are XmlIgnore, so a deserialized
        /// wrapper holds default(T) until an entity is assigned again.
        /// </summary>
        [NonSerialized]
        private T _wrappedEntity;

        protected virtual bool VerifyEntityType(T childEntity)
        {
            return true;
        }


        protected virtual void OnWrappedEntityChanged()
        {

        }

        #region IEntityWrapper Members

        [System.Xml.Serialization.XmlIgnore]
        T IEntityWrapper<T>.WrappedEntity
        {
            get
            {
                return _wrappedEntity;
            }
            set
            {
                if (value == null || !VerifyEntityType(value))
                    throw new ArgumentException("");

                this._wrappedEntity = value;
                this.OnWrappedEntityChanged();
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        object IEntityWrapper.WrappedEntity
        {
            get
            {
                return this._wrappedEntity;
            }
            set
            {
                // Checks the runtime type before casting, then hands off to the typed setter so
                // the null check, verification and change hook run there.
                if (value == null || !(value is T))
                    throw new ArgumentException("");
                ((IEntityWrapper<T>)this).WrappedEntity = (T)value;
            }
        }

        #endregion
    }
}
