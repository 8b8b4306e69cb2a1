/*
 * Placed scene selector. The active scene and the modified flag are excluded from hashing, while
 * the read-only flag and the id-keyed scenes, each with a name and an index, are kept.
 */
using System.Collections.Generic;
using DalroVio.Audio.Extensions.InstallationViews.Models.Json.Generics;

namespace DalroVio.Audio.Extensions.InstallationViews.Models.Json.UIControls
{
    public class SceneControlJson : BaseUIControlJson
    {
        [IgnoreInHash]
        public uint ActiveScene { get; set; }

        public bool IsReadOnly { get; set; }
        [IgnoreInHash]
        public bool IsModified { get; set; }

        public Dictionary<uint, AvailableSceneJson> AvailableScenes { get; set; }

        public class AvailableSceneJson
        {
            public string Name { get; set; }
            public uint Index { get; set; }
        }
    }
}
