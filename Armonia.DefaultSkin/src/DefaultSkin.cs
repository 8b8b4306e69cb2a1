/*
 * Exposes a single shared Skin named "default". Its only resource dictionary is a Resources.xaml
 * compiled into this assembly, reached through a relative component URI that is built from the
 * assembly's own name.
 */
using DalroVio.Windows.Skinning;
using DalroVio.Windows.Skinning.Skins;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Armonia.DefaultSkin
{
    /// <summary>
    /// The default <see cref="Skin"/>
    /// </summary>
    public static class DefaultSkin
    {
        #region Constants
        /// <summary>
        /// Placeholder {0} takes the assembly's simple name and {1} takes the file name, so an
        /// assembly named Armonia.DefaultSkin gives
        /// "/Armonia.DefaultSkin;component/Resources.xaml".
        /// </summary>
        private const string s_DefaultSkinUriFormat = "/{0};component/{1}";
        private const string s_DefaultSkinResourcesFileName = "Resources.xaml";
        #endregion

        #region Properties
        /// <summary>
        /// Gets the singleton skin instance
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes", Justification = "Workaround to create singleton instance")]
        public static Skin Instance { get { return Instancer._Instance; } }
        #endregion

        #region Helpers
        private static class Instancer
        {
            /// <summary>
            /// GetExecutingAssembly returns the assembly that holds this code, so the URI follows
            /// the assembly if it is renamed; UriKind.Relative leaves WPF to resolve it against the
            /// application's resources.
            /// </summary>
            internal readonly static Skin _Instance = new ReferencedAssemblySkin("default",
                                                                                 new[]
                                                                                 {
                                                                                    new Uri(string.Format(s_DefaultSkinUriFormat,
                                                                                                          Assembly.GetExecutingAssembly()
                                                                                                                  .GetName()
                                                                                                                  .Name,
                                                                                                          s_DefaultSkinResourcesFileName),
                                                                                            UriKind.Relative)
                                                                                 });
        }
        #endregion
    }
}
