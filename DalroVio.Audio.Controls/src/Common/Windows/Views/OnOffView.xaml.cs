using System.Windows;
using System.Windows.Markup;
using DalroVio.Controls;

namespace DalroVio.Audio.Common.Windows.Views {
    using System;

    /// <summary>
    /// OnOffView
    /// </summary>
    public class OnOffView : Switch, System.Windows.Markup.IComponentConnector {
        
        #pragma warning disable 1591
        
        internal global::DalroVio.Audio.Common.Windows.Views.OnOffView userControl;
        
        #pragma warning restore 1591

        private bool _contentLoaded;

        /// <summary>
        /// Default constructor
        /// </summary>
        public OnOffView() {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.20.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/DalroVio.Audio.Controls;component/views/onoffview.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\views\OnOffView.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.20.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            if (connectionId == 1)
            {
                this.userControl = ((DalroVio.Audio.Common.Windows.Views.OnOffView)(target));
            }
            else
            {
                this._contentLoaded = true;
            }
        }
    }
}
