namespace Armonia.Login
{
    using System.ComponentModel.Composition;
    using Armonia.Common.Services;
    using Armonia.Model;
    using Armonia.UI.Login;
    using Caliburn.Micro;
    using DalroVio.Diagnostics;
    using DalroVio.MVVM;
    using DalroVio.MVVM.Windows;
    using DalroVio.Audio.Projects.Interfaces;

    /// <summary>
    /// Provides the type that interact and shows a view that allow to entering the login.
    /// </summary>
    [Export(typeof(ILogin))]
    public class ViewModel : UI.ViewModels.Login.Login
    {
        /// <summary>
        /// Upper bound on the number of entries removed.
        /// </summary>
        private const int MAX_REMOVE_ENTRIES = 5;
        private readonly Host m_Host;

        /// <summary>
        /// Method required by MEF. Don't remove.
        /// </summary>
        [Export(typeof(CreateLoginBox))]
        private static ILoginBox CreateLoginBox()
        {
            // Each call resolves the exported ILogin from the container, so whether a new box is
            // returned depends on how that export is shared.
            var result = IoC.Get<ILogin>();
            return result;
        }

        /// <summary>
        /// Gets the dialogs conductor.
        /// </summary>
        public IConductor DialogsConductor { get; private set; }

        private bool m_IsFirstLoad = true;
        private bool m_IsNewAudioSystemPaw = true;

        /// <summary>
        /// Initializes a new istance of <see cref="ViewModel"/> class.
        /// </summary>
        [ImportingConstructor]
        public ViewModel(
            Host host,
            IAudioSystemManagementService managementService,
            ShowMessageBox showMessageBoxCallback) : base(host, managementService, showMessageBoxCallback)
        {
            // Validated here even though the base constructor has already received the host.
            Argument.NotNull(host, "host");
            this.m_Host = host;

            // A sequential conductor shows its dialogs one at a time, in order.
            this.DialogsConductor = new LocalizableConductor<object>.Collection.Sequential();
        }

        /// <summary>
        /// Called to check whether or not this instance can close.
        /// </summary>
        /// <param name="callback">The implementor calls this action with the result of the close check.</param>
        public void CanClose(System.Action<bool> callback)
        {
            // Closing is never vetoed; the callback is invoked synchronously with true.
            callback(true);
        }
    }
}
