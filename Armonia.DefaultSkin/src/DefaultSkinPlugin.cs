/*
 * Registers the default skin with the plugin host as a SkinPlugin. Its Skin property hands out the
 * shared DefaultSkin.Instance, so every instance of this plugin serves the same Skin object.
 */
using DalroVio.Plugins;
using DalroVio.Windows.Skinning;
using System.Diagnostics.CodeAnalysis;

namespace Armonia.DefaultSkin
{
    /// <summary>
    /// The first string is the plugin's identifier and Signature is an opaque value checked by the
    /// plugin framework; neither should be edited by hand.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Generated")]
    [PluginInformation("971d3b03-1b75-4103-95f2-507cc78cffe4",
                       "Default skin",
                       typeof(SkinPlugin),
                       Author = "Luca Bianchi",
                       Version = "3.1.1.2",
                       LoadPriority = 10,
                       Signature = "D21595188D0FADE11A2696D67134BD927FCD089048BE663A90BB329A0F691975F7A23A0ABA9B64D41D3A6E5948DFDF58F4E9EEA19969ADA7303E0F716264DFFDCEBC3405F7D4855C104F2247B05DB3553F4EB80F5051F3D136EE6FD75C4EF7B2765F6990F5E40AE131FE0D61354EEA705E19B6D62665A7812C1C6C9D78F803B4")]
    public class DefaultSkinPlugin : SkinPlugin
    {
        #region cTor
        /// <summary>
        /// Passes the host straight to the base class and adds no state of its own.
        /// </summary>
        protected DefaultSkinPlugin(IPluginHost host)
            : base(host)
        {
        }
        #endregion

        #region SkinPlugin Members
        /// <summary>
        /// Gets the <see cref="SkinPlugin.Skin"/>
        /// </summary>
        public override Skin Skin
        {
            get
            {
                // Returns the same shared object on every call, so any change to it is seen by
                // every user of the default skin.
                return DefaultSkin.Instance;
            }
        }
        #endregion

        #region Plugin Members
        protected override void OnActivate()
        {
            // Only defers to the base activation and adds no behaviour of its own.
            base.OnActivate();
        }
        #endregion
    } //clazz
} //ns
