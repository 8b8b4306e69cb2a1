using DalroVio.Plugins;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using DalroVio.Utilities;
using DalroVio.WebSDK.OAuth.Extensions;
using DalroVio.WebSDK.OAuth.Interfaces;
using DalroVio.Audio.Models.Flexa.Helpers;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.FpspkUpdate;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Claims;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using DalroVio.IO;
using DalroVio.Audio.Windows;

namespace DalroVio.Audio.Models.Flexa
{
    /// <summary>
    /// Plugin used to store Flexa series models. It will register a probe predicate with the audio system for all added Flexa entities.
    /// </summary>
    [PluginInformation("71ddb1f5-3c18-419f-9b8e-727b8ab32ace", "Flexa models", typeof(EntityModelPlugin), Description = "Plugin used to store Flexa series models", LoadPriority = 95, Version = "3.0.4.2", Author = "Alex Sample", Signature = "<PLUGIN_SIGNATURE>")]
    public sealed class FlexaPlugin : EntityModelPlugin
    {
        #region Interfaces of Flexa models
        public const String ADD_INTERFACE_SUPPORT_SPK_RAISED_COSINE_NAME = "Interface_SupportSpeakerRaisedCosineEqualizer";
        public const String ADD_INTERFACE_HIDE_INPUT_METER_WHEN_SIGNAL_NOT_PRESENT_NAME = "Interface_HideInputMeterWhenSignalNotPresent";
        public const String ADD_INTERFACE_SUPPORT_SOURCE_SEL_GPI_NAME = "Interface_SupportSourceSelectionAdvancedGpi";
        public const String ADD_INTERFACE_SUPPORT_HARMONICA_NAME = "Interface_SupportHarmonica";
        public const String ADD_INTERFACE_HARMONICA_FORCED_NAME = "Interface_HarmonicaForcedModel";
        #endregion
        #region Flexa specific links and claims
        private static Boolean m_allowBetaRaisedCosine = false;
        #endregion
        #region Properties
        public override IEnumerable<IEntityModel> Models
        {
            get { return Enumerable.Empty<IEntityModel>(); }
        }
        #endregion
        #region Constructor
        private FlexaPlugin(IEntityModelPluginHost host)
            : base(host)
        {
        }
        #endregion
        #region Event Handler
        private void onEntityAdded(Object sender, EntityAddedEventArgs e)
        {
            IEntity ent = e.Entity;
            if ((ent is Flexa) && (this.Host is IAudioPluginHost))
            {
                ((IAudioPluginHost)this.Host).AudioSystem.RegisterProbePredicate(ent, Flexa.CanProbe);
            }
        }
        #endregion
        #region Activation-Deactivation
        /// <summary>
        /// Activate Hooks and other artifact related with Flexa model
        /// </summary>
        protected override void OnActivate()
        {
#if DEBUG
            Stopwatch watch = Stopwatch.StartNew();
#endif
            base.OnActivate();

            LogManager.Write(LogMessageType.INFO, "PoweredSpeakersLibrary plugin: Activating ");

            ActiveSpeakerPresetLibraryService.Instance.Init();

            LogManager.Write(LogMessageType.INFO, "PoweredSpeakersLibrary plugin:Activation Completed");

            //update composition container with ASPKs library
            CompositionContainer container = PIoC.Get<CompositionContainer>();
            CompositionBatch batch = new CompositionBatch();
            batch.AddExportedValue<IProvideActiveSpeakerPresetLibrary>(ActiveSpeakerPresetLibraryService.Instance);
            batch.AddExportedValue<IFpspkUpdater>(FpspkUpdater.Istance);
            container.Compose(batch);

            if (this.Host is IAudioPluginHost)
            {
                ((IAudioPluginHost)this.Host).AudioSystem.ModelManager.RegisterCustomModelInterface(ADD_INTERFACE_SUPPORT_SPK_RAISED_COSINE_NAME, typeof(ISupportSpeakerRaisedCosineEqualizer));
                ((IAudioPluginHost)this.Host).AudioSystem.ModelManager.RegisterCustomModelInterface(ADD_INTERFACE_HIDE_INPUT_METER_WHEN_SIGNAL_NOT_PRESENT_NAME, typeof(IHideInputMeterWhenSignalNotPresent));
                ((IAudioPluginHost)this.Host).AudioSystem.ModelManager.RegisterCustomModelInterface(ADD_INTERFACE_SUPPORT_SOURCE_SEL_GPI_NAME, typeof(ISupportSourceSelectionAdvancedGpi));
                ((IAudioPluginHost)this.Host).AudioSystem.ModelManager.RegisterCustomModelInterface(ADD_INTERFACE_SUPPORT_HARMONICA_NAME, typeof(ISupportHarmonica));
                ((IAudioPluginHost)this.Host).AudioSystem.ModelManager.RegisterCustomModelInterface(ADD_INTERFACE_HARMONICA_FORCED_NAME, typeof(IHarmonicaForcedModel));

                ((IAudioPluginHost)this.Host).AudioSystem.EntityAdded += onEntityAdded;
                ((IAudioPluginHost)this.Host).AudioSystem.SpeakerMateModelManager.TryAdd(new SpeakerMateModel());

                //register csv provider
                FileTypeManager.Default.Register("Log CSV", new FileTypeHandler(".csv", "CSV Data file", null, ExportLogFile2Csv, new Type[] { typeof(DataTable)}), false);
            }
            else
            {
                LogManager.Write(LogMessageType.WARN, "Could not add periodic invocations to the audio system since the plugin Host does not implement " + typeof(IAudioPluginHost).Name);
            }

            FileTypeHandler aspkHandler = new FileTypeHandler(".pspk", "Powered Speaker Preset file",
                                                              AspkHelper.Import, AspkHelper.Export,
                                                              new Type[] { typeof(RoutingConfiguration) });
            PIoC.Get<IFileTypeManager>().Register("Powered Speaker", aspkHandler, true);

            FileTypeHandler snapshotHandler = new FileTypeHandler(".fsnap", "Snapshot file", null, ExportSnapshot, new Type[] { typeof(Flexa) });
            PIoC.Get<IFileTypeManager>().Register("Snapshot", snapshotHandler, true);

            //Schedule update of .fpspk files
            FpspkUpdater.Istance.QueueRefresh();

            //Allow beta raised cosine.
            try
            {
                m_allowBetaRaisedCosine = PIoC.Get<ILoginManager>().LoggedUserInfo.Satisfies(KnownClaims.BetaRaisedCosine);
            }
            catch (Exception)
            {
                m_allowBetaRaisedCosine = false;
            }

#if DEBUG
            watch.Stop();
            Debug.WriteLine("{0} activated in {1}", typeof(FlexaPlugin).Name, watch.Elapsed);
#endif
        }

        /// <summary>
        /// Handler per esportazione CSV dei dati di log plugin.
        /// </summary>
        /// <param name="filePath">file in cui effettuare il dump</param>
        /// <param name="data">dati esportati</param>
        /// <returns></returns>
        public Boolean ExportLogFile2Csv(String filePath, Object data)
        {
            Boolean res = false;
            if (data is DataTable rowsData)
            {
                /**
                 * Creiamo il file LOG, se rimane false il file non verrà generato.
                 */
                res = true;
                try
                {
                    /**
                     * Creiamo il file di log
                     */
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        StringBuilder sb = new StringBuilder();

                        /**
                        * Scriviamo le colonne.
                        */
                        foreach (DataColumn column in rowsData.Columns)
                        {
                            sb.AppendFormat("{0};", column.ColumnName);
                        }
                        sb.Append(Environment.NewLine);

                        /**
                         * Scriviamo subito l'intestazione senza controlli.
                         */
                        var temp = ASCIIEncoding.ASCII.GetBytes(sb.ToString());
                        fs.Write(temp, 0, temp.Length);

                        sb.Clear();

                        /**
                        * Scriviamo i dati.
                        */
                        foreach (DataRow item in rowsData.Rows)
                        {
                            foreach (DataColumn cel in rowsData.Columns)
                            {
                                String format = String.Empty;
                                if (cel.DataType == typeof(DateTime))
                                {
                                    format = ((DateTime)item[cel.ColumnName]).ToString("yyyy-MM-dd HH:mm:ss.fff");
                                }
                                else
                                {
                                    if (cel.DataType == typeof(LogIdEnum))
                                    {
                                        format = ((LogIdEnum)item[cel.ColumnName]).ToString();
                                    }
                                    else
                                    {
                                        format = item[cel.ColumnName].ToString();
                                    }
                                }
                                sb.AppendFormat("{0};", format);
                            }
                            sb.Append(Environment.NewLine);

                            var tempRow = ASCIIEncoding.ASCII.GetBytes(sb.ToString());
                            fs.Write(tempRow, 0, tempRow.Length);
                            sb.Clear();
                        }
                    }
                }
                catch (Exception)
                {
                    res = false;
                }
            }

            return res;
        }

        /// <summary>
        /// Handler per export del Flexa
        /// </summary>
        /// <param name="path"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool ExportSnapshot(String path, Object data)
        {
            Flexa f = data as Flexa;
            if (f == null)
            {
                return false;
            }

            return f.TryGenerateSnapshot(path, System.IO.Path.GetFileNameWithoutExtension(path), false);
        }

        /// <summary>
        /// Deactivate Hooks or other artifact related with Flexa model
        /// </summary>
        protected override void OnDeactivate()
        {
#if DEBUG
            Stopwatch watch = Stopwatch.StartNew();
#endif
            base.OnDeactivate();

            if (this.Host is IAudioPluginHost)
            {
                ((IAudioPluginHost)this.Host).AudioSystem.EntityAdded -= onEntityAdded;
            }

#if DEBUG
            watch.Stop();
            Debug.WriteLine("{0} deactivated in {1}", typeof(FlexaPlugin).Name, watch.Elapsed);
#endif
        }
        #endregion

        #region Claims
        /// <summary>
        /// Returns true if the entity allows manipulation of the Raised Cosine equalizer filters.
        /// </summary>
        /// <param name="entity">The entity to check.</param>
        /// <returns>True if it supports Raised Cosine.</returns>
        public static Boolean SupportsSpkRaisedCosine(IEntity entity)
        {
            return SupportsSpkRaisedCosine(entity?.Model);
        }

        /// <summary>
        /// Returns true if the model is compatible with Raised Cosine manipulation, or if it only supports it in beta and the user is logged in with the beta Raised Cosine claim.
        /// </summary>
        /// <param name="model">The model to check.</param>
        /// <returns>True if it supports Raised Cosine.</returns>
        public static Boolean SupportsSpkRaisedCosine(IEntityModel model)
        {
            //Only entities related with a model that supports or only supports raised cosine only equalizers can be manipulated. In the latter case without
            //beta status the user also needs to be logged in to do so.
            return
                model is ISupportSpeakerRaisedCosineEqualizer
                || (model is ISupportSpeakerRaisedCosineEqualizerBetaOnly
                    && m_allowBetaRaisedCosine);
        }
        #endregion //Claims
    }
}
