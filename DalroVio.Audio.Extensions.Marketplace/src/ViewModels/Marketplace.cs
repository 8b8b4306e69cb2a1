using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.MVVM.Windows;
using DalroVio.PackageManager;

namespace DalroVio.Audio.Extensions.Marketplace.ViewModels
{
    /// <summary>
    /// The marketplace window: the installed packages, each of which can be updated to the newest
    /// version the package server offers (one, or all at once) or uninstalled.
    /// </summary>
    [Export]
    public class Marketplace : LocalizableScreen
    {
        private PackageResultViewModel m_selectedPackage;
        private bool m_restartRequired;

        public BindableCollection<PackageResultViewModel> ListBoxResult { get; } = new BindableCollection<PackageResultViewModel>();

        public PackageResultViewModel SelectedPackage
        {
            get { return m_selectedPackage; }
            set
            {
                if (m_selectedPackage == value)
                    return;
                m_selectedPackage = value;
                NotifyOfPropertyChange(() => SelectedPackage);
            }
        }

        /// <summary>
        /// True once an installation or removal needs the program to restart.
        /// </summary>
        public bool RestartRequired
        {
            get { return m_restartRequired; }
            private set
            {
                if (m_restartRequired == value)
                    return;
                m_restartRequired = value;
                NotifyOfPropertyChange(() => RestartRequired);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            RefreshList();
        }

        public void RefreshList()
        {
            var selectedId = SelectedPackage?.Id;
            ListBoxResult.Clear();
            ListBoxResult.AddRange(PackageManager.PackageManager.Instance.InstalledPackages
                .Where(p => !p.IsGhost)
                .Select(p => new PackageResultViewModel(p)));
            SelectedPackage = ListBoxResult.FirstOrDefault(p => p.Id == selectedId);
        }

        /// <summary>
        /// Downloads the newest version of the selected package that the server offers (not older
        /// than the installed one) and installs it; false when there is no selection, no download or
        /// the installation fails. With refreshList the list is read again afterwards.
        /// </summary>
        public async Task<bool> InstallSelectedPackage(bool refreshList)
        {
            var package = SelectedPackage;
            if (package == null)
                return false;
            var path = await PackageManagerServer.DownloadPackageAsync(package.Id, package.Version);
            if (path == null)
                return false;
            var result = PackageManager.PackageManager.Instance.InstallPackage(path);
            RestartRequired |= result.RestartRequired;
            if (refreshList)
                RefreshList();
            return result.Result;
        }

        public void UninstallSelectedPackage()
        {
            var package = SelectedPackage;
            if (package == null)
                return;
            var result = PackageManager.PackageManager.Instance.UninstallPackage(package.Id);
            RestartRequired |= result.RestartRequired;
            RefreshList();
        }

        public async Task UpdateAll()
        {
            foreach (var package in ListBoxResult.ToList())
            {
                SelectedPackage = package;
                await InstallSelectedPackage(false);
            }
            RefreshList();
        }
    }
}
