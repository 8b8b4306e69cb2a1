/*
 * Plugin that publishes the two DC Rider models, 08 and 16, to the entity model host through a
 * static read-only list.
 */
using DalroVio.Audio.Common.Flexa.DCRider;
using DalroVio.Audio.Models.Flexa.DCRider.Models;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.DCRider
{
    /// <summary>
    /// The attribute carries the plugin identity and a LoadPriority of 90.
    /// </summary>
    [PluginInformation("DA2A6766-9FAE-472D-9324-C385BFB90C42", "DC Rider series models", typeof(EntityModelPlugin), Author = "Sample Author", Description = "Plugin used to store DC Rider series models", LoadPriority = 90, Signature = "ED3141A218FB0C98AA7E04719F5A821200DB01045410E9145F89EB6307DB0F4525ED8B5C00AF2559C21347932B2A46F7993769A48B72D7B5E1A89515F9645FFB84B06AF63EF34948C96A19185108BCF65BB3D192211953042B10A4B7A148487D84BA4F2012F37A0059948C377E7FD668C57201EDC05A469AAD8E62EC228942C3", Version = "1.1.3.16")]
    public sealed class DCRiderSeriesPlugin : EntityModelPlugin
    {
        /// <summary>
        /// Private, so other code cannot create the plugin with new.
        /// </summary>
        private DCRiderSeriesPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        /// <summary>
        /// Both model instances are created once, when the type is initialized, and every plugin
        /// instance shares them through a read-only wrapper.
        /// </summary>
        public static IEnumerable<IEntityModel> DCRiderSeriesModels { get; } = new List<IEntityModel>
            {
                new DCRider08Model(), 
                new DCRider16Model(), 
            }.AsReadOnly();

        /// <summary>
        /// Returns the same static collection on every call.
        /// </summary>
        public override IEnumerable<IEntityModel> Models => DCRiderSeriesModels;
    }
}
