/*
 * A base wrapper around a DTO that tracks whether it has been modified. IDco.Modified reads and
 * writes the DTO's "Modified" property through reflection. The handlers for inner-entity property
 * changes and list changes set that flag. OnPropertyChanged(old, new, name) raises PropertyChanged
 * and marks the DTO modified only when the value actually differs.
 */
using System;
using System.ComponentModel;
using it.aldalia.Framework.Commons;
using it.aldalia.Util.Reflection;
using log4net;
using System.Windows.Forms;

namespace it.aldalia.Framework.Client.Layers.DCO
{
    public class AbstractDco<TDto> : AbstractEntityWrapper<TDto>, IDco<TDto>
    {
        #region IDco Members

        bool IDco.Modified
        {
            get
            {
                // Looks the property up on each access, so TDto must expose a property named
                // Modified that holds a bool, or the cast fails.
                return (bool)TypeHelper.DeepGetProperty(typeof(TDto), "Modified").GetValue(((IEntityWrapper<TDto>)this).WrappedEntity, null);
            }
            set
            {
                TypeHelper.DeepGetProperty(typeof(TDto), "Modified").SetValue(((IEntityWrapper<TDto>)this).WrappedEntity, value, null);
            }
        }

        private object _owner;

        object IDco.Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region EventHandlers
        /// <summary>
        /// Any property change on the inner entity marks the DTO modified, whichever property it
        /// was.
        /// </summary>
        protected virtual void innerEntity_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
                ((IDco)this).Modified = true;
        }

        protected virtual void list_ListChanged(Object sender, ListChangedEventArgs e)
        {
            // Only added, deleted and changed items mark the DTO modified; resets, moves and
            // property descriptor changes leave the flag as it is.
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemChanged:
                    ((IDco)this).Modified = true;
                    break;
                default:
                    break;

            }
        }
        #endregion

        #region Protected Methods
        protected void OnPropertyChanged(Object oldValue, Object newValue, String propertyName)
        {
            // Uses the old value's Equals. Examples: null to null raises nothing, 5 to 5 raises
            // nothing, null to "x" raises, and "x" to null raises because "x".Equals(null) is
            // false.
            if ((oldValue != null && (!oldValue.Equals(newValue)) || 
                (oldValue == null && newValue != null)))
            {
                this.OnPropertyChanged(propertyName);

                ((IDco)this).Modified = true;
            }
        }
        #endregion
    }
}
