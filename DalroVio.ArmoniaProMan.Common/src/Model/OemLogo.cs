/*
 * Keeps the OEM logo in step with the cloud as a single local file at SettingsManager's
 * OemLogoPath, identified by its file name. Download fetches the remote file, replaces any local
 * logo, moves the file into place and registers a new OemLogo with the settings manager. Upload
 * sends the stored file with identifier, type and software-version entries. DeleteLocal removes
 * the file and the first OemLogo entry from the settings file list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using DalroVio.ArmoniaProMan.Common.Settings;
using DalroVio.Collections.ObjectModel;
using DalroVio.IO;
using DalroVio.Versioning;
using DalroVio.WebSDK.OEM;
using DalroVio.WebSDK.OEM.Enums;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.ArmoniaProMan.Common.Model
{
    public class OemLogo : GenericFile
    {
        /// <summary>
        /// The bare file name serves as the identifier, so it is sent as the upload identifier and
        /// shown in DesyncDescription.
        /// </summary>
        public override string Identifier => FileName;

        public override bool IsDeleted { get; set; }

        public override bool IsModified { get; set; }

        public override string Type => FileType.OemLogo.ToString();

        public override DalroVio.WebSDK.OEM.Models.File RemoteCloudFile { get; set; }

        public string FileName { get; set; }

        public string Model { get; set; }

        public override string DesyncDescription => "Logo: " + Identifier;

        public OemLogo()
        {

        }

        public OemLogo(string filePath)
        {
            // Only the file name is kept, so a path ending in logos\logo.png gives FileName
            // logo.png.
            FileName = Path.GetFileName(filePath);
        }
        
        /// <summary>
        /// Deletes the Logo from local storage
        /// </summary>
        /// <returns></returns>
        public override async Task DeleteLocal()
        {
            // With no logo file present, the method returns before touching the settings file
            // list, so an existing OemLogo entry stays registered.
            if (!File.Exists(SettingsManager.Istance.OemLogoPath))
                return;

            try
            {
                File.Delete(SettingsManager.Istance.OemLogoPath);
            }
            catch
            {
            }

            // Only the first OemLogo in the list is removed, which need not be this instance.
            var logo = SettingsManager.Istance.Files.OfType<OemLogo>().FirstOrDefault();

            if(logo != null)
                SettingsManager.Istance.Files.Remove(logo);
        }

        /// <summary>
        /// Download the Logo from the Cloud and store it under OemLogoPath folder
        /// </summary>
        /// <param name="remote"></param>
        /// <returns></returns>
        public override async Task Download(DalroVio.WebSDK.OEM.Models.File remote)
        {
            var path = await this.InnerDownload(remote) ?? throw new ArgumentNullException($"Path is null on oemlogo {remote.Identifier}");
            var newLogoPath = SettingsManager.Istance.OemLogoPath;

            // Removing the existing logo first keeps File.Move from failing on an existing target
            // and drops the old list entry before AddFile registers the new one.
            if(File.Exists(newLogoPath))
                await DeleteLocal();

            //Ensure directory has been created
            Directory.Ensure(Path.GetDirectoryName(newLogoPath));
            File.Move(path, newLogoPath);

            var logo = new OemLogo(newLogoPath) {RemoteCloudFile = remote, IsModified = false};


            SettingsManager.Istance.AddFile(logo, true);

            try
            {
                File.Delete(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Upload the Logo to the Cloud, the stored one is used
        /// </summary>
        /// <returns></returns>
        public override async Task Upload()
        {
            if (!File.Exists(SettingsManager.Istance.OemLogoPath))
                return;

            var entries = new Dictionary<string, string>{["identifier"] = this.Identifier,
                ["type"] = this.Type, ["swversion"] = VersionHandler.Version.ToString() };

            var remote = await OemClient.Istance.UploadFile(
                IoC.Get<IOemLoginManager>().CurrentWorkspace.CompanyUserRole.BusinessCompany
                    .CompanyId,
                SettingsManager.Istance.OemLogoPath, entries);
            
            // A null upload result becomes an exception, leaving RemoteCloudFile and IsModified
            // unchanged.
            if (remote == null)
                throw new ApplicationException();

            RemoteCloudFile = remote;
            IsModified = false;
            SettingsManager.Istance.AddFile(this, true);
        }
    }
}
