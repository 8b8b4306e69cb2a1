/*
 * JSON form of a folder. When reading, the presence of Items is what marks an object as a folder.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Windows.CloudProjects.Models.Serializable
{
    public class FolderJson : BaseItemJson
    {
        public List<BaseItemJson> Items
        {
            get; set;
        }
    }
}
