/*
 * Registers six amplifier models as an entity model plugin. A static constructor builds the model
 * instances once. The Models override and the static NoDspModels property both return that same
 * array, so every caller sees the same objects in the same order. On activation the plugin runs
 * the base activation and logs a warning if its host is not an audio plugin host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Windows;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.Plugins;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Quattrocanali;
using DalroVio.Audio.Models.QuattroCanaliNonDSP.Models.Duecanali;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP
{
    [PluginInformation(
    "a7f37f66-de61-4f0e-bd48-bd8d3964206d",
    "QuattroCanaliNonDSP models",
    typeof(EntityModelPlugin),
    LoadPriority = 90,
    Author = "Jordan Sample",
    Description = "Plugin used to represent QuattroCanaliNonDSP models",
    Version = "3.0.1.16",
    Signature = "B1A5FEE5CF4CEF1BB63A08DB1BB3A15B471B5AF42600ED8D5B183AF98EB3B7038602531F02920351847E175E5DFF2F4AE3F8C8B70AA13C6FD987545DFD49F07D97AD039AA96C7BB34566C75D08B782DEAF41907FC78A95BD42D9E6A7A7640B669F5282E095B201A1F27613AA6849503DA69FB19262505EE0F9FFD07B2E45BE03")]
    public class QuattroCanaliNonDSPEntityModelPlugin : EntityModelPlugin
    {
        #region Fields

        private static readonly IEntityModel[] m_models;


        #endregion

        #region Properties

        public override IEnumerable<IEntityModel> Models
        {
            get { return m_models; }
        }

        public static IReadOnlyList<IEntityModel> NoDspModels
        {
            get { return m_models; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Runs once, before the type is first used. The order listed here is the order both
        /// properties return.
        /// </summary>
        static QuattroCanaliNonDSPEntityModelPlugin()
        {
            m_models = new List<IEntityModel>()
                       {
                           new DuecanaliNoDsp1604(),
                           new QuattrocanaliNoDsp1204(),
                           new QuattrocanaliNoDsp2404(),
                           new QuattrocanaliNoDsp4804(),
                           new DuecanaliNoDsp4804(),
                           new DuecanaliNoDsp0804()
                       }.ToArray();
        }

        private QuattroCanaliNonDSPEntityModelPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The cast result is used only to decide whether to log, so activation goes on whether or
        /// not the host is an audio host.
        /// </summary>
        protected override void OnActivate()
        {
            base.OnActivate();

            var audioHost = Host as IAudioPluginHost;
            if (audioHost == null)
                LogManager.Write(LogMessageType.Warning, "Could not add periodic invocations to the audio system since the plugin " +
                    "Host does not implement " + typeof(IAudioPluginHost).Name);
        }

        #endregion
    }
}
