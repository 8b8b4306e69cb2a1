using DalroVio.Windows.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Markup;

namespace Armonia.Workspace.Resources
{
    public class AutoSetupIcons : ResourceDictionary, IComponentConnector
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        private bool _contentLoaded;

        public static object All
        {
            get
            {
                return m_cachedResources["All"];
            }
        }

        public static object Gain
        {
            get
            {
                return m_cachedResources["Gain"];
            }
        }

        public static object HPF
        {
            get
            {
                return m_cachedResources["HPF"];
            }
        }

        public static object Impedance
        {
            get
            {
                return m_cachedResources["Impedance"];
            }
        }

        public static object Power
        {
            get
            {
                return m_cachedResources["Power"];
            }
        }

        public static object SensBal
        {
            get
            {
                return m_cachedResources["SensBal"];
            }
        }

        public static object SensUnbal
        {
            get
            {
                return m_cachedResources["SensUnbal"];
            }
        }

        public static object Smart
        {
            get
            {
                return m_cachedResources["Smart"];
            }
        }

        static AutoSetupIcons()
        {
            m_cachedResources = ResourceDictionaryExtensions.ToDictionary(new AutoSetupIcons(), true);
        }

        private AutoSetupIcons()
        {
            InitializeComponent();
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "10.0.14.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Application.LoadComponent(this, new Uri("/Armonia.Workspace;component/resources/autosetupicons.xaml", UriKind.Relative));
        }

        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "10.0.14.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            _contentLoaded = true;
        }
    }
}
