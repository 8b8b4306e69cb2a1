/*
 * Code-behind for a GIF message box window built on InteractionWindow. Its preview mouse handler
 * pauses the animation of GifImage when it runs.
 */
using System.Windows;
using System.Windows.Input;
using XamlAnimatedGif;

namespace Armonia.UI.Views.MessageBox
{
    /// <summary>
    /// Logica di interazione per GifMessageBox.xaml
    /// </summary>
    public partial class GifMessageBox : DalroVio.Controls.InteractionWindow
    {
        #region Constructor

        public GifMessageBox()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Methods

        private void OnButtonPreviewClick(object sender, MouseButtonEventArgs e)
        {
            // The animator is nullable, so the pause happens only when one is attached to
            // GifImage.
            Animator? animator = AnimationBehavior.GetAnimator(GifImage);
            if (null != animator)
                animator.Pause();
        }

        #endregion Methods
    }
}
