/*
 * Folder JSON; its Items property also tells the converter to read a folder.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Projects.Cloud.Models.Serializable
{
    public class FolderJson:BaseItemJson
    {
        public List<BaseItemJson> Items { get; set; }
    }
}
