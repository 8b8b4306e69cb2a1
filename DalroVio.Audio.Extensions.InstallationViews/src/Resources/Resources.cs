using System.Collections.Generic;
using System.Windows;
using DalroVio.Windows.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.Resources
{
    /// <summary>
    /// Interaction logic for Resources.xaml: the app view previews and the template that shows a
    /// page control in the designer.
    /// </summary>
    public partial class Resources : ResourceDictionary
    {
        private static readonly Dictionary<string, object> m_cachedResources;

        public static object AppView_Empty_02
        {
            get
            {
                return m_cachedResources["AppView_Empty_02"];
            }
        }

        public static object AppView_Empty_03
        {
            get
            {
                return m_cachedResources["AppView_Empty_03"];
            }
        }

        public static object AppView_SP_Power
        {
            get
            {
                return m_cachedResources["AppView_SP_Power"];
            }
        }

        public static object AppView_SP_Scenes
        {
            get
            {
                return m_cachedResources["AppView_SP_Scenes"];
            }
        }

        public static object AppView_Scenes_01
        {
            get
            {
                return m_cachedResources["AppView_Scenes_01"];
            }
        }

        public static object AppView_Scenes_02
        {
            get
            {
                return m_cachedResources["AppView_Scenes_02"];
            }
        }

        public static object AppView_Scenes_03
        {
            get
            {
                return m_cachedResources["AppView_Scenes_03"];
            }
        }

        public static object AppView_Scenes_04
        {
            get
            {
                return m_cachedResources["AppView_Scenes_04"];
            }
        }

        public static object AppView_Scenes_05
        {
            get
            {
                return m_cachedResources["AppView_Scenes_05"];
            }
        }

        public static object AppView_Scenes_06
        {
            get
            {
                return m_cachedResources["AppView_Scenes_06"];
            }
        }

        public static object AppView_Scenes_07
        {
            get
            {
                return m_cachedResources["AppView_Scenes_07"];
            }
        }

        public static object AppView_Subzones_00
        {
            get
            {
                return m_cachedResources["AppView_Subzones_00"];
            }
        }

        public static object AppView_Subzones_01
        {
            get
            {
                return m_cachedResources["AppView_Subzones_01"];
            }
        }

        public static object AppView_Subzones_02
        {
            get
            {
                return m_cachedResources["AppView_Subzones_02"];
            }
        }

        public static object AppView_Subzones_03
        {
            get
            {
                return m_cachedResources["AppView_Subzones_03"];
            }
        }

        public static object AppView_Subzones_04
        {
            get
            {
                return m_cachedResources["AppView_Subzones_04"];
            }
        }

        public static object AppView_ZP_Power
        {
            get
            {
                return m_cachedResources["AppView_ZP_Power"];
            }
        }

        public static object AppView_ZP_Zones
        {
            get
            {
                return m_cachedResources["AppView_ZP_Zones"];
            }
        }

        public static object AppView_ZSP_Power
        {
            get
            {
                return m_cachedResources["AppView_ZSP_Power"];
            }
        }

        public static object AppView_ZSP_Scenes
        {
            get
            {
                return m_cachedResources["AppView_ZSP_Scenes"];
            }
        }

        public static object AppView_ZSP_Zones
        {
            get
            {
                return m_cachedResources["AppView_ZSP_Zones"];
            }
        }

        public static object AppView_ZS_Scenes
        {
            get
            {
                return m_cachedResources["AppView_ZS_Scenes"];
            }
        }

        public static object AppView_ZS_Zones
        {
            get
            {
                return m_cachedResources["AppView_ZS_Zones"];
            }
        }

        public static object AppView_Zones_01
        {
            get
            {
                return m_cachedResources["AppView_Zones_01"];
            }
        }

        public static object AppView_Zones_02
        {
            get
            {
                return m_cachedResources["AppView_Zones_02"];
            }
        }

        public static object AppView_Zones_03
        {
            get
            {
                return m_cachedResources["AppView_Zones_03"];
            }
        }

        public static object AppView_Zones_04
        {
            get
            {
                return m_cachedResources["AppView_Zones_04"];
            }
        }

        public static object AppView_Zones_05
        {
            get
            {
                return m_cachedResources["AppView_Zones_05"];
            }
        }

        public static object AppView_Zones_06
        {
            get
            {
                return m_cachedResources["AppView_Zones_06"];
            }
        }

        public static object ViewDataTemplate
        {
            get
            {
                return m_cachedResources["ViewDataTemplate"];
            }
        }

        static Resources()
        {
            m_cachedResources = (new Resources()).ToDictionary(true);
        }

        private Resources()
        {
            InitializeComponent();
        }
    }
}
