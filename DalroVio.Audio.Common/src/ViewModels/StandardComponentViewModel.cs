using System;
using System.ComponentModel;
using DalroVio.Audio.Common.Components;
using DalroVio.Controls.Converters;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.MVVM;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Base class for any standard control
    /// </summary>
    public abstract class StandardComponentViewModel<T> : BaseViewModel<T> where T : IComponent {
        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description {
            get {
                // Description and ControlText come from the same converter and differ only in the
                // key passed, "description" or "control".
                return (string) ComponentToDefaultLocalizedStringConverter.Default.Convert(Model, typeof(string), "description", null);
            }
        }

        /// <summary>
        /// Gets the name displayed in the control itself
        /// </summary>
        /// <remarks>>If the control does not have a name specified externally, then the description is returned</remarks>
        public string ControlText {
            get {
                return (string) ComponentToDefaultLocalizedStringConverter.Default.Convert(Model, typeof(string), "control", null);
            }
        }

        /// <summary>
        /// Gets GlobalIndex
        /// </summary>
        public int GlobalIndex {
            get {
                // Returns -1 when the model does not implement ISupportGlobalIndex.
                ISupportGlobalIndex i =Model as ISupportGlobalIndex;
                if (i == null) {
                    return -1;
                }
                return i.GlobalIndex;
            }
        }

        /// <summary>
        /// Gets a boolean value indicating this component access and visibility is restricted
        /// </summary>
        public bool IsRestricted {
            get { return Model.IsRestricted(); }
        }


        #region Model monitoring

        /// <inheritdoc />
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The base re-raises the model's property name first, and the mapped notices below
            // follow it.
            base.OnModelPropertyChanged(sender, e);

            // Register the value of this control has changed
            if ((Model is IRemoteableComponent || Model is IEditableComponent) && e.PropertyName == "EditableState") {
                // Editable and remoteable components report their value through EditableState, and
                // remote ones through RemoteState. Both surface to bindings as "Value".
                OnPropertyChanged("Value");
            }
            else if (Model is IRemoteComponent && e.PropertyName == "RemoteState") {
                OnPropertyChanged("Value");
            }

            if (e.PropertyName == "Restricted") {
                // The model's "Restricted" notice is renamed to match this view model's
                // IsRestricted property.
                OnPropertyChanged("IsRestricted");
            }
        }

        #endregion
    }
}
