/*
 * Publishes the X Series models through the plugin base class, returning one static read-only list
 * from Models.
 */
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;

namespace DalroVio.Audio.Models.Flexa.XSeries
{
    [PluginInformation("683067FC-B6B3-4D47-BD7B-5F0DBAFB491F",
        "XSeries models",
        typeof(EntityModelPlugin),
        Author = "Sample Author",
        Description = "Plugin used to store X Series models",
        Version = "1.0.3.16",
        LoadPriority = 90,
        Signature = "7C0B8AE9CE514F60A0A385572884B6F06E0FD9D22241CFD0F39294FEA738EE736694D28808D008B4CD624224CA6C17A7B25F8C6924F1DE2E175CC9F411A3A7B293AE792158E525ED403F772A1BB472A9B38291C1BDD5B2155B89CB96140E984DE962985E55C430AE367FE580CDCBD932C2E0270D7BB5984D555AB24C069FF8BA")]
    public sealed class XSeriesPlugin : EntityModelPlugin
    {
        #region Implementation
        #region Private
        /// <summary>
        /// Private, so other code cannot create instances with new. The host is handed to the base
        /// class.
        /// </summary>
        private XSeriesPlugin(IEntityModelPluginHost host) : base(host) { }
        #endregion
        #endregion

        #region Public
        #region Properties
        /// <summary>
        /// Built once when the class is initialized, so every plugin instance exposes the same six
        /// model objects in this order. AsReadOnly blocks adding or removing items through the
        /// returned collection.
        /// </summary>
        public static IEnumerable<IEntityModel> XSeriesModels { get; } = new List<IEntityModel>
        {
            new X8Model(),
            new X4Model(),
            new X8NoDanteModel(),
            new X4NoDanteModel(),
            new X4PlusModel(),
            new X4PlusNoDanteModel()
        }.AsReadOnly();

        public override IEnumerable<IEntityModel> Models => XSeriesModels;
        #endregion
        #endregion
    }
}
