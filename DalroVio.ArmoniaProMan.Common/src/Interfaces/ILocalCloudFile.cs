using System.Threading.Tasks;
using FileEntity = DalroVio.WebSDK.OEM.Models.File;

namespace DalroVio.ArmoniaProMan.Common.Interfaces
{
    /// <summary>
    /// A local file with a copy in the OEM cloud's store, identified there by its identifier and type
    /// </summary>
    public interface ILocalCloudFile
    {
        string Identifier { get; }

        string Type { get; }

        bool IsDeleted { get; set; }

        bool IsModified { get; set; }

        /// <summary>
        /// The cloud record of the copy last uploaded or downloaded; null before the first one
        /// </summary>
        FileEntity RemoteCloudFile { get; set; }

        Task Upload();

        Task Download(FileEntity remote);

        Task DeleteLocal();

        Task DeleteRemote();
    }
}
