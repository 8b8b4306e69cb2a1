/*
 * A user control that keeps its InputEqualizers collection in step with its DataContext. When the
 * context becomes a DSP4, the collection holds that device's single input equalizer; otherwise it
 * is empty. The collection object is created once in the constructor and afterwards only cleared
 * and refilled, so bindings in the XAML keep seeing the same instance.
 */
using DalroVio.Audio.Models.DSP4.InputEqualizer;
using DalroVio.Audio.Models.DSP4.OutputEqualizer;
using DalroVio.Collections.ObjectModel;
using DalroVio.Controls.Decorators;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;
using DalroVio.Globalization;
using System.Windows;
using System.Windows.Controls;
using DalroVio.Audio.Models.DSP4.Localization;

namespace DalroVio.Audio.Models.DSP4.UI
{
    /// <summary>
    /// Interaction logic for SchemeControl.xaml
    /// </summary>
    public partial class SchemeControl : UserControl
    {
        #region DEPENDENCY PROPERTYES
        #region InputEqualizers

        /// <summary>
        /// Registered without metadata, so the default value is null; this is why the constructor
        /// assigns a collection.
        /// </summary>
        public static readonly DependencyProperty InputEqualizersProperty =
           DependencyProperty.Register("InputEqualizers",
            typeof(SimpleObservableCollection<DSP4InputEqualizer>),
            typeof(SchemeControl));

        public SimpleObservableCollection<DSP4InputEqualizer> InputEqualizers
        {
            get { return (SimpleObservableCollection<DSP4InputEqualizer>)GetValue(InputEqualizersProperty); }
            set { SetValue(InputEqualizersProperty, value); }
        }
        #endregion
        #endregion


        public SchemeControl()
        {
            InitializeComponent();

            // Set the default value of the input equalizer, otherwise it would remain null
            InputEqualizers = new SimpleObservableCollection<DSP4InputEqualizer>();
            
            // The handler is attached after the collection is created, so the first context change
            // finds a collection to clear.
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldDSP = e.OldValue;
            var newDSP = e.NewValue as DSP4;

            // Clearing comes first so that a previous device's equalizer never stays listed,
            // including when the new context is null or not a DSP4.
            InputEqualizers.Clear();

            if (newDSP is not null)
            {
                InputEqualizers.Add(newDSP.InputEqualizer);
            }
        }
    }
}
