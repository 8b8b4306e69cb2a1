using System;
using Caliburn.Micro;
using DalroVio.PackageManager.Package;

namespace DalroVio.Audio.Extensions.Marketplace.ViewModels
{
    /// <summary>
    /// One package of the marketplace list: the manifest of an installed package.
    /// </summary>
    public class PackageResultViewModel : PropertyChangedBase
    {
        public PackageResultViewModel(PackageManifest manifest)
        {
            Manifest = manifest;
        }

        public PackageManifest Manifest { get; }

        public string Id => Manifest.Id;

        public string Name => Manifest.Name;

        public Version Version => Manifest.Version;

        public string Publisher => Manifest.Publisher;

        public string Description => Manifest.Description;
    }
}
