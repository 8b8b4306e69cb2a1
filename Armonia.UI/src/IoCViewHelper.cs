/*
 * Static shortcuts that resolve shared services from the Caliburn.Micro IoC container. Nothing is
 * cached: every property read calls IoC.Get again. Each access therefore returns whatever the
 * container currently hands back for that interface. Callers can read a property each time they
 * need it, or keep the instance themselves. Each property is named after the interface it returns.
 */
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;
using Caliburn.Micro;
using Armonia.UI.OfflineObjFinder;
using DalroVio.Entities;
using Armonia.UI.Shell;
using Armonia.UI.Workspace;
using DalroVio.AutoUpdate;
using P = DalroVio;
using PM = DalroVio.MVVM;
using PCL = DalroVio.Controls;
using PLN = DalroVio.ComponentModel;
using DalroVio.Graphics;
using System.Windows;
using DalroVio.Entities.Interfaces;
using DalroVio.Audio.Entities;
using Armonia.UI.SavingProjBox;

namespace Armonia.UI
{
    /// <summary>
    /// A caller that keeps a returned instance in its own field will not see a later change in the
    /// container's registration, because the lookup happens only on the read.
    /// </summary>
    public static class IoCViewHelper
    {
        #region DalroVio
        public static IModificationManager IModificationManager
        {
            get { return IoC.Get<IModificationManager>(); }
        }

        public static IOnlineOfflineProvider IOnlineOfflineProvider
        {
            get { return IoC.Get<IOnlineOfflineProvider>(); }
        }

        public static P.Interfaces.IProvideProjectInfos IProvideProjectInfos
        {
            get { return IoC.Get<P.Interfaces.IProvideProjectInfos>(); }
        }

        public static P.Audio.Entities.Interfaces.IProvideProjectMode IProvideProjectMode
        {
            get { return IoC.Get<P.Audio.Entities.Interfaces.IProvideProjectMode>(); }
        }

        public static P.Audio.Entities.Interfaces.IProvideSystemMode IProvideSystemMode
        {
            get { return IoC.Get<P.Audio.Entities.Interfaces.IProvideSystemMode>(); }
        }

        public static P.Controls.Interfaces.ISelectionHolderProvider ISelectionHolderProvider
        {
            get { return IoC.Get<P.Controls.Interfaces.ISelectionHolderProvider>(); }
        }
        #endregion

        #region Armonia
        /// <summary>
        /// The properties in this region return Armonia's own shell and workspace. The region above
        /// returns services from the DalroVio libraries.
        /// </summary>
        public static IShell IShell
        {
            get { return IoC.Get<IShell>(); }
        }

        public static IWorkspace IWorkspace
        {
            get { return IoC.Get<IWorkspace>(); }
        }

        #endregion
    }
}
