/*
 * Unlocked designer state that always enables the right mouse button press.
 */
using DalroVio.Controls.Designer.States;

namespace DalroVio.Audio.Extensions.InstallationViews.States.WebViews
{
    public class EditWebViewState : UnlockedState
    {
        public override bool IsRightMouseDownEnabled()
        {
            return true;
        }
    }
}
