/*
 * Supplies this assembly's WPF data templates to the plugin host as a WPF resources plugin. A
 * static constructor builds one resource dictionary from the assembly's
 * Resources/DataTemplates.xaml pack URI. The Resources property then yields that dictionary, or
 * nothing if the field is null. Every instance shares the same dictionary, so constructing several
 * plugin instances never reloads the XAML.
 */
using System.Collections.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Windows.Extensions;
using DalroVio.Windows.Plugins;

namespace DalroVio.Audio.Models.Groups.UI
{
    [PluginInformation("53DF6191-C604-43D9-9F81-9B5908AEE493",
                       "Groups UI",
                       typeof(WpfResourcesPlugin),
                       Author = "John Doe",
                       Description = "Plugin used to store group models UI",
                       LoadPriority = 83,
                       Signature = "68453A6410328AC2BDE9FA0A64F90024827740256DDE248DA51CB6FC87115F01344EBE2172BAB0A2C75916D2930AB053B5B1DEAE4DF12D8AAA9B89819C11B6D559FE13C423D053638C2258C315D8513903D4A8C1B32078DA2D87ECC6BB11392B6855859B1F8A3AF07C6F5836052AB6EC9A4A3C3CBF16A1E0094BA20E3BF6FDB6",
                       Version = "1.0.0.14")]
    public class GroupsUIPlugin : WpfResourcesPlugin
    {
        #region Private Static Readonly Fields

        /// <summary>
        /// Shared by every instance and created once in the static constructor before any instance
        /// exists.
        /// </summary>
        private static readonly System.Windows.ResourceDictionary m_Resources;

        #endregion Private Static Readonly Fields

        #region Public Override Properties

        /// <summary>
        /// Yields at most one dictionary, so callers enumerating Resources get either this
        /// assembly's templates or an empty sequence.
        /// </summary>
        public override IEnumerable<System.Windows.ResourceDictionary> Resources
        {
            get
            {
                if (m_Resources != null)
                    yield return m_Resources;
            }
        }

        #endregion Public Override Properties

        #region Public Static Constructors

        static GroupsUIPlugin()
        {
            m_Resources = new System.Windows.ResourceDictionary();
            // The URI is built from the executing assembly's name at run time, so the XAML must
            // stay at Resources/DataTemplates.xaml inside this assembly.
            m_Resources.TrySetSource(@"pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/DataTemplates.xaml");
        }

        #endregion Public Static Constructors

        #region Protected Constructors

        /// <summary>
        /// Only forwards the host to the base class, because the resource dictionary needs no
        /// per-instance state.
        /// </summary>
        protected GroupsUIPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        #endregion Protected Constructors
    }
}
