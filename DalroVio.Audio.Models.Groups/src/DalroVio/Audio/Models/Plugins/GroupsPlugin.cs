/*
 * Supplies the group entity models to the plugin system. The static constructor creates one basic,
 * one advanced and one array group model per process. Both the static GroupModels and the instance
 * Models property enumerate that same array, so every plugin instance hands out the same model
 * objects.
 */
using System.Collections.Generic;
using DalroVio.Audio.Models.Groups.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.Plugins
{
    [PluginInformation("ED02ABF7-6C23-438a-8E9B-BEC976AAE188", "Groups", typeof(EntityModelPlugin),
        Author = "Alex Example", Description = "Plugin used to store group models", LoadPriority = 90,
        Signature =
            "E95C03C7BFCD67CA5085F9C1B2AF1623C2BFA5D8C59B36DD5DDB562708D2ECCF0FA39EBD606E9E57557082A36D531F5575A8520616256977B86B0FE53EC93F6B788D33C7C5B93196ECFF45F6366074733B1E5A8C439C09B3E3BF876381663D5848DF16C6280870348CC8B3C945C93D341B9DEE463C408B71DC6378D4D0E64506",
        Version = "3.0.0.14")]
    public class GroupsPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Filled only by the static constructor, so it is ready before any member is used.
        /// </summary>
        private static readonly IEntityModel[] m_Models;

        public static IEnumerable<IEntityModel> GroupModels
        {
            get
            {
                // Yielding items one at a time means callers never receive the array itself and
                // cannot change its contents.
                foreach (var m in m_Models)
                    yield return m;
            }
        }

        public override IEnumerable<IEntityModel> Models => GroupModels;

        static GroupsPlugin()
        {
            m_Models = new IEntityModel[]
            {
                new BasicGroupModel(),
                new AdvancedGroupModel(),
                new ArrayGroupModel()
            };
        }

        protected GroupsPlugin(IEntityModelPluginHost host) : base(host)
        {
        }
    }
}
