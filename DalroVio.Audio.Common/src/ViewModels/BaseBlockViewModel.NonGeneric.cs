namespace DalroVio.Audio.Common.ViewModels
{
    using DalroVio.Entities;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The base block view model.
    /// </summary>
    public abstract class BaseBlockViewModel : BaseViewModel<IBlock>, IHaveRootEntity
    {
        #region Instance Allocators

        /// <summary>
        /// Gets whether the alarm level in the global context.
        /// </summary>
        public AlarmSeverity GlobalAlarmLevel
        {
            get
            {
                // Returns None while no model is assigned. Otherwise the model must implement
                // IProvideGlobalAlarmLevel, or the cast throws.
                if (Model == null)
                {
                    return AlarmSeverity.None;
                }
                // Cast each time rather than stored, so the value always reflects the current
                // Model.
                return ((IProvideGlobalAlarmLevel)Model).GlobalAlarmLevel;
            }
        }
        /// <summary>
        /// Gets whether the alarm level are at an alarm status.
        /// </summary>
        public AlarmSeverity AlarmLevel { get { return ((IProvideAlarmLevel)Model).AlarmLevel; } }
        /// <summary>
        /// The root entity.
        /// </summary>
        public IEntity RootEntity
        {
            // Needs an assigned model. Unlike GlobalAlarmLevel, there is no null check here.
            get { return Model.RootEntity; }
        }

        #endregion

        #region Protected Method

        /// <summary>
        /// Called when the model property change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two names are relayed, so bindings on this view model refresh for the
            // alarm levels. Other model property changes are not forwarded from here.
            switch (e.PropertyName)
            {
                case "GlobalAlarmLevel":
                    {
                        OnPropertyChanged("GlobalAlarmLevel");
                        break;
                    }
                case "AlarmLevel":
                    {
                        OnPropertyChanged("AlarmLevel");
                        break;
                    }
            }
        }
        /// <summary>
        /// Called when the model item property change.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Item changes are relayed under the same names as model changes, so either source
            // refreshes the same bindings.
            switch (e.PropertyName)
            {
                case "GlobalAlarmLevel":
                    {
                        OnPropertyChanged("GlobalAlarmLevel");
                        break;
                    }
                case "AlarmLevel":
                    {
                        OnPropertyChanged("AlarmLevel");
                        break;
                    }
            }
        }

        #endregion
    }
}
