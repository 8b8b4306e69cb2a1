using System.ComponentModel;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common.Components;
using DalroVio.Entities;
using DalroVio.MVVM;

namespace DalroVio.Audio.Common.ViewModels {
    /// <summary>
    /// Concrete alarm element view model
    /// </summary>
    [Export]
    public class AlarmViewModel : StandardComponentViewModel<Alarm> {
        #region Public members

        /// <summary>
        /// Gets Description
        /// </summary>
        public new string Description {
            get {
                // Uses the model's ControlText rather than the converter's description used by the
                // base.
                return Model.ControlText;
            }
        }

        /// <summary>
        /// Gets AlarmStatus
        /// </summary>
        public double AlarmStatus { 
            // Written only from RemoteState changes and 0 until the first one arrives. The setter
            // raises no notice itself.
            get;
            set; 
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmViewModel" /> class
        /// </summary>
        public AlarmViewModel() {
        }

        /// <summary>
        /// Notifies the model has assigned
        /// </summary>
        protected override void OnModelAssigned() {
            base.OnModelAssigned();

            // NOTE: PowerBox can return warning threshold as null
            if (Model.WarningThreshold != null) {
                // Thresholds are created here rather than through ViewModelManager, so this class
                // owns them and disposes them. A null threshold leaves the property null and its
                // Has flag false.
                WarningThreshold = new ThresholdViewModel {Model = Model.WarningThreshold};
            }

            // NOTE: PowerBox can return alarm threshold as null 
            if (Model.AlarmThreshold != null) {
                AlarmThreshold = new ThresholdViewModel { Model = Model.AlarmThreshold };
            }
        }

        /// <inheritdoc />
        protected override void DisposeComponents() {
            // Disposed before the base unhooks items and the model.
            WarningThreshold?.Dispose();
            AlarmThreshold?.Dispose();

            base.DisposeComponents();
        }

        #region Public members

        public bool HasWarningThreshold {
            get { return WarningThreshold != null; }
        }

        public bool HasAlarmThreshold {
            get { return AlarmThreshold != null; }
        }

        public ThresholdViewModel WarningThreshold {
            get; set;
        }

        public ThresholdViewModel AlarmThreshold {
            get; set;
        }

        #endregion

        /// <inheritdoc />
        protected override void DisposeReferences() {
            // Cleared only after DisposeComponents has disposed them.
            AlarmThreshold = null;
            WarningThreshold = null;

            base.DisposeReferences();
        }

        #region Model monitoring

        /// <inheritdoc />
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // The base is not called, so only RemoteState raises a notice here and no other model
            // change is forwarded. The state is converted to int before being stored as a double.
            if (e.PropertyName == "RemoteState") {
                AlarmStatus = (int)Model.RemoteState;
                OnPropertyChanged("AlarmStatus");
            }
        }

        #endregion
    }
}
