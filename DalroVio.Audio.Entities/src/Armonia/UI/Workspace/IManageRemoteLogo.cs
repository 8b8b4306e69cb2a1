/*
 * Exposes a thread-safe observable list of touch-panel logos, and resolves which logo belongs to a
 * given get-logo operation.
 */
using DalroVio.Audio.Common.PhysicalEntities;
using DalroVio.Audio.Common.Operations.WMT;
using DalroVio.Audio.Entities.PhysicalEntities;
using DalroVio.Collections.Threading;

namespace Armonia.UI.Workspace
{
    public interface IManageRemoteLogo
    {
        IThreadSafeReadOnlyObservableList<TouchPanelLogo> AvailableTouchPanelsScreenLogos { get; }
        TouchPanelLogo GetLogoFromOperation(GetLogoOperation operation);
    }
}
