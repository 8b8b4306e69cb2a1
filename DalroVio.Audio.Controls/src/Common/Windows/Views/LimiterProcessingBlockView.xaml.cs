/*
 * Code-behind for a limiter block view. The constructor loads the view's markup once, and the
 * loader then calls Connect with numbered ids. Connect stores each named element (the parameter
 * text blocks, the enable switch and the level and gain-reduction meters) in its field. For one
 * button, Connect instead routes Click to a handler that closes the Popup containing that button.
 * SpecificContent is an object-typed dependency property whose default is null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using DalroVio.Controls;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Graphics;
using DalroVio.Windows;

namespace DalroVio.Audio.Common.Windows.Views {
    using System;
    
    
    /// <summary>
    /// LimiterProcessingBlockView
    /// </summary>
    public class LimiterProcessingBlockView : BaseLimiterProcessingBlockView, global::System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        /// <summary>
        /// Set by Connect for id 1. The target is cast to this same view type, so the element with
        /// that id must be a LimiterProcessingBlockView.
        /// </summary>
        internal DalroVio.Audio.Common.Windows.Views.LimiterProcessingBlockView LimiterCard;
        
        /// <summary>
        /// This field and the named fields below stay null until Connect runs for their ids (2 to
        /// 13, except 10), so reading them before InitializeComponent finishes gives null.
        /// </summary>
        internal DalroVio.Controls.FlatToggleButton IsDeletingToggleButton;
        
        internal System.Windows.Controls.Grid ParametersGrid;
        
        internal DalroVio.Audio.Common.Windows.Views.OnOffView IsEnableComponent;
        
        internal System.Windows.Controls.TextBlock AttackText;

        internal System.Windows.Controls.TextBlock ReleaseText;

        internal System.Windows.Controls.TextBlock GainText;

        internal System.Windows.Controls.TextBlock SoftKneeText;

        internal System.Windows.Controls.TextBlock SoftKneeThrText;

        internal DalroVio.Controls.LimitedVoltageMeter RmsVMeter;

        internal DalroVio.Controls.LimitedVoltageMeter DbuVMeter;
        
        internal DalroVio.Controls.VoltageMeter GainReductionMeter;

        /// <summary>
        /// Guards InitializeComponent so the markup loads at most once per instance. Connect also
        /// sets it when it gets an id it does not recognise.
        /// </summary>
        private bool _contentLoaded;

        /// <summary>
        /// Registered with this view as owner and a null default. Bindings and styles set the value
        /// through the property system, not through the CLR wrapper below, so extra logic added to
        /// the wrapper would not run for them.
        /// </summary>
        public static readonly DependencyProperty SpecificContentProperty = DependencyProperty.Register("SpecificContent", typeof(object), typeof(LimiterProcessingBlockView), new PropertyMetadata(null));
        
        public object SpecificContent
        {
            get { return (object)GetValue(SpecificContentProperty); }
            set { SetValue(SpecificContentProperty, value); }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LimiterProcessingBlockView() {
            // Must run before any named field is used, because the fields are only filled as the
            // markup is connected.
            InitializeComponent();
        }

        /// <summary>
        /// Subscribed to a FlatButton's Click in Connect case 10. If the sender is not a
        /// DependencyObject, or FindParent returns no Popup, the handler does nothing. Otherwise it
        /// sets IsOpen to false on the Popup that FindParent returns.
        /// </summary>
        private void FreqShapeBtn_Clicked(object sender, RoutedEventArgs e)
        {
            if (sender is DependencyObject btn)
            {
                var popup = DalroVio.Windows.VisualTreeHelper.FindParent<Popup>(btn);
                if (popup != null)
                    popup.IsOpen = false;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.20.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/DalroVio.Audio.Controls;component/views/limiterprocessingblockview.xaml" +
                    "", System.UriKind.Relative);
            
            #line 1 "..\..\views\LimiterProcessingBlockView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.20.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            // Each case from 1 to 13 either stores the target in its field or, for id 10,
            // subscribes a handler, and then returns at once.
            switch (connectionId)
            {
            case 1:
            this.LimiterCard = ((DalroVio.Audio.Common.Windows.Views.LimiterProcessingBlockView)(target));
            return;
            case 2:
            this.IsDeletingToggleButton = ((DalroVio.Controls.FlatToggleButton)(target));
            return;
            case 3:
            this.ParametersGrid = ((System.Windows.Controls.Grid)(target));
            return;
            case 4:
            this.IsEnableComponent = ((DalroVio.Audio.Common.Windows.Views.OnOffView)(target));
            return;
            case 5:
            this.AttackText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 6:
            this.ReleaseText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 7:
            this.GainText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 8:
            this.SoftKneeText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 9:
            this.SoftKneeThrText = ((System.Windows.Controls.TextBlock)(target));
            return;
            // Id 10 is the only case that wires an event instead of storing a field, so that
            // button has no field reference.
            case 10:
            
            #line 113 "..\..\views\LimiterProcessingBlockView.xaml"
            ((DalroVio.Controls.FlatButton)(target)).Click += new System.Windows.RoutedEventHandler(this.FreqShapeBtn_Clicked);
            
            #line default
            #line hidden
            return;
            case 11:
            this.RmsVMeter = ((DalroVio.Controls.LimitedVoltageMeter)(target));
            return;
            case 12:
            this.DbuVMeter = ((DalroVio.Controls.LimitedVoltageMeter)(target));
            return;
            case 13:
            this.GainReductionMeter = ((DalroVio.Controls.VoltageMeter)(target));
            return;
            }
            // Reached only for an id outside 1 to 13.
            this._contentLoaded = true;
        }
    }
}
