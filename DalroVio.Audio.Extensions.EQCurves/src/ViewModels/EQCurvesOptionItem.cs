/*
 * Backs an options page for curve storage and the curve analyzer. It mirrors the analyzer
 * manager's analyzer list, and the endpoints found by the chosen analyzer, into bindable
 * collections for the view. It also moves the chosen values to and from the plugin configuration.
 * The constructor subscribes to the manager, seeds the selection, and calls ReadOption to load
 * stored values and rebuild both lists. It then activates the analyzer and connects the endpoint.
 * ApplyOption writes the settings back and repeats that activation. NoneAnalyzer.Dummy stands in
 * wherever no analyzer is chosen, so SelectedAnalyzer never returns null.
 */
namespace DalroVio.Audio.Extensions.EQCurves.ViewModels
{
    using Armonia.UI.ViewModels.Options;
    using Caliburn.Micro;
    using DalroVio.Audio.Common.Localization;
    using DalroVio.Audio.Extensions.EQCurves.Enums;
    using DalroVio.CurvesAnalyzer.Interfaces;
    using DalroVio.CurvesAnalyzer.Models.Results;
    using DalroVio.CurvesAnalyzer.Enums;
    using DalroVio.Extensions;
    using DalroVio.Globalization;
    using DalroVio.MVVM.SelectPathDialog;
    using DalroVio.MVVM.Windows.Interfaces;
    using DalroVio.Plugins;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using DalroVio.Collections.ObjectModel;

    public class EQCurvesOptionItem : OptionItem
    {
        /// <summary>
        /// Taken from the IoC container in the constructor; it is the source of truth for which
        /// analyzer is active and which analyzers exist.
        /// </summary>
        private readonly IAnalyzersManager m_analyzersManager;
        /// <summary>
        /// Key/value store that ReadOption reads from and ApplyOption writes to under the keys
        /// StoredCurvesPath, DefaultCurveExtension, Analyzer and AnalyzerEndpoint.
        /// </summary>
        private readonly PluginConfiguration m_configuration;
        /// <summary>
        /// Starts as null, but the getter maps that to NoneAnalyzer.Dummy; this field holds the
        /// analyzer whose events are currently subscribed.
        /// </summary>
        private ICurvesAnalyzer m_selectedAnalyzer;
        private IAnalyzerEndpoint m_selectedAnalyzerEndpoint;
        private CurvesExportExtensions m_selectedExportExtension;
        /// <summary>
        /// Kept true only while a real analyzer (not the Dummy) is selected; the SelectedAnalyzer
        /// setter maintains it.
        /// </summary>
        private bool m_showAnalyserDetails;
        private string m_storedCurvesPath;

        public string StoredCurvesPath
        {
            get
            {
                return m_storedCurvesPath;
            }

            set
            {
                if (m_storedCurvesPath == value)
                {
                    return;
                }
                m_storedCurvesPath = value;
                NotifyOfPropertyChange(() => StoredCurvesPath);
            }
        }

        public CurvesExportExtensions SelectedExportExtension
        {
            get
            {
                return m_selectedExportExtension;
            }

            set
            {
                if (m_selectedExportExtension == value)
                {
                    return;
                }
                m_selectedExportExtension = value;
                NotifyOfPropertyChange(() => SelectedExportExtension);
            }
        }

        public bool ShowAnalyserDetails
        {
            get
            {
                return m_showAnalyserDetails;
            }

            set
            {
                if (m_showAnalyserDetails == value)
                {
                    return;
                }
                m_showAnalyserDetails = value;
                NotifyOfPropertyChange(() => ShowAnalyserDetails);
            }
        }

        /// <summary>
        /// Reads the manager's active analyzer, not SelectedAnalyzer, so it reflects what is
        /// actually connected until ApplyOption activates the new choice. A null active analyzer is
        /// treated as the Dummy, whose endpoint is always null, giving false.
        /// </summary>
        public bool IsAnalyserConnected
        {
            get
            {
                return (m_analyzersManager.ActiveAnalyzer ?? NoneAnalyzer.Dummy).ConnectedEndpoint != null;
            }
        }

        /// <summary>
        /// Mirror of the manager's list, kept in sync by AvailableAnalyzers_CollectionChanged and
        /// rebuilt wholesale by reloadAnalyzersList.
        /// </summary>
        public BindableCollection<ICurvesAnalyzer> AvailableAnalyzers
        {
            get;
            private set;
        }

        public ICurvesAnalyzer SelectedAnalyzer
        {
            get
            {
                return m_selectedAnalyzer ?? NoneAnalyzer.Dummy;
            }

            set
            {
                // Null is coerced to the Dummy before the equality check. The first assignment
                // therefore always proceeds, because the field starts null while the getter
                // already reports the Dummy.
                value = value ?? NoneAnalyzer.Dummy;
                if (m_selectedAnalyzer == value)
                {
                    return;
                }

                // Handlers are detached from the previous analyzer before switching, so events
                // from it no longer alter this view model's lists.
                if (m_selectedAnalyzer != null)
                {
                    m_selectedAnalyzer.PropertyChanged -= activeAnalyzer_PropertyChanged;
                    m_selectedAnalyzer.DiscoveredAnalyzers.CollectionChanged -= DiscoveredAnalyzers_CollectionChanged;
                }
                m_selectedAnalyzer = value;
                NotifyOfPropertyChange(() => SelectedAnalyzer);

                // The endpoint list always belongs to the current analyzer; it is emptied first
                // and refilled only for a real analyzer, so the Dummy leaves it empty.
                DiscoveredAnalyzerEnpoints.Clear();
                if (m_selectedAnalyzer != null && m_selectedAnalyzer != NoneAnalyzer.Dummy)
                {
                    ShowAnalyserDetails = true;
                    DiscoveredAnalyzerEnpoints.AddRange(m_selectedAnalyzer.DiscoveredAnalyzers);

                    // Subscribing only to real analyzers means connection changes and newly
                    // discovered endpoints keep the view current while they are selected.
                    m_selectedAnalyzer.PropertyChanged += activeAnalyzer_PropertyChanged;
                    m_selectedAnalyzer.DiscoveredAnalyzers.CollectionChanged += DiscoveredAnalyzers_CollectionChanged;
                }
                else
                {
                    ShowAnalyserDetails = false;
                }
                // Raised on every selection change, because the connection state shown may differ
                // once the selected analyzer changes.
                NotifyOfPropertyChange(() => IsAnalyserConnected);
            }
        }

        /// <summary>
        /// Endpoints reported by SelectedAnalyzer, mirrored through
        /// DiscoveredAnalyzers_CollectionChanged; ReadOption looks up the stored endpoint Id here.
        /// </summary>
        public BindableCollection<IAnalyzerEndpoint> DiscoveredAnalyzerEnpoints
        {
            get;
            private set;
        }

        public IAnalyzerEndpoint SelectedAnalyzerEndpoint
        {
            get
            {
                return m_selectedAnalyzerEndpoint;
            }

            set
            {
                if (m_selectedAnalyzerEndpoint == value)
                {
                    return;
                }
                m_selectedAnalyzerEndpoint = value;
                NotifyOfPropertyChange(() => SelectedAnalyzerEndpoint);
            }
        }

        public EQCurvesOptionItem(PluginConfiguration configuration)
            : base(null)
        {
            m_configuration = configuration;
            DiscoveredAnalyzerEnpoints = new BindableCollection<IAnalyzerEndpoint>();
            AvailableAnalyzers = new BindableCollection<ICurvesAnalyzer>();
            // The manager must be resolved before the next lines, which subscribe to it and read
            // its active analyzer.
            m_analyzersManager = IoC.Get<IProvideCurvesAnalyzersManager>().CurvesAnalyzersManager;
            m_analyzersManager.AvailableAnalyzers.CollectionChanged += AvailableAnalyzers_CollectionChanged;
            // Seeds the selection from the manager so that ReadOption can fall back to a
            // subscribed analyzer when no stored Id matches.
            SelectedAnalyzer = m_analyzersManager.ActiveAnalyzer;
            ReadOption();
            // Activation runs after ReadOption so the manager and the analyzer follow the stored
            // choice. A Dummy selection deactivates the analyzer, and its Connect does nothing.
            ActivateAnalyzer(SelectedAnalyzer);
            ActivateEndpoint(SelectedAnalyzerEndpoint);
        }

        /// <summary>
        /// Add and Remove are applied item by item; any other action, such as Reset, Replace or
        /// Move, triggers a full rebuild from the manager.
        /// </summary>
        private void AvailableAnalyzers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.OfType<ICurvesAnalyzer>())
                    {
                        AvailableAnalyzers.Add(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<ICurvesAnalyzer>())
                    {
                        AvailableAnalyzers.Remove(item);
                    }
                    break;
                default:
                    reloadAnalyzersList();
                    break;
            }
        }

        /// <summary>
        /// Only a change of ConnectedEndpoint affects IsAnalyserConnected, so other property
        /// changes are ignored.
        /// </summary>
        private void activeAnalyzer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConnectedEndpoint")
            {
                NotifyOfPropertyChange(() => IsAnalyserConnected);
            }
        }

        /// <summary>
        /// Same mirroring rule as for analyzers: Add and Remove are copied one item at a time, and
        /// anything else reloads the list from SelectedAnalyzer.
        /// </summary>
        private void DiscoveredAnalyzers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems.OfType<IAnalyzerEndpoint>())
                    {
                        DiscoveredAnalyzerEnpoints.Add(item);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems.OfType<IAnalyzerEndpoint>())
                    {
                        DiscoveredAnalyzerEnpoints.Remove(item);
                    }
                    break;
                default:
                    reloadDiscoveredAnalyzers();
                    break;
            }
        }

        private void reloadAnalyzersList()
        {
            // Notifications are suspended while the list is cleared and refilled. Refresh then
            // raises a single reset, so the view does not react to every item.
            AvailableAnalyzers.IsNotifying = false;
            AvailableAnalyzers.Clear();
            // The manager's list is combined with NoneAnalyzer.Dummy through Merge before being
            // added.
            AvailableAnalyzers.AddRange(m_analyzersManager.AvailableAnalyzers.Merge(NoneAnalyzer.Dummy));
            AvailableAnalyzers.IsNotifying = true;
            AvailableAnalyzers.Refresh();
        }

        private void reloadDiscoveredAnalyzers()
        {
            DiscoveredAnalyzerEnpoints.IsNotifying = false;
            DiscoveredAnalyzerEnpoints.Clear();
            // Reads from SelectedAnalyzer, so with the Dummy selected this leaves the list empty.
            DiscoveredAnalyzerEnpoints.AddRange(SelectedAnalyzer.DiscoveredAnalyzers);
            DiscoveredAnalyzerEnpoints.IsNotifying = true;
            DiscoveredAnalyzerEnpoints.Refresh();
        }

        /// <summary>
        /// The Dummy or null means no analyzer, so the manager deactivates its current one instead
        /// of activating by Id.
        /// </summary>
        public void ActivateAnalyzer(ICurvesAnalyzer analyzer)
        {
            if (analyzer == NoneAnalyzer.Dummy || analyzer == null)
            {
                m_analyzersManager.DeactivateAnalyzer();
                return;
            }
            m_analyzersManager.ActivateAnalyzer(analyzer.Id);
        }

        /// <summary>
        /// Delegates to the selected analyzer; the endpoint may be null. With the Dummy selected,
        /// Connect returns true without doing anything.
        /// </summary>
        public void ActivateEndpoint(IAnalyzerEndpoint endpoint)
        {
            SelectedAnalyzer.Connect(endpoint);
        }

        public override void ApplyOption()
        {
            base.ApplyOption();

            // Each key is overwritten if present, otherwise added, so repeated applies keep one
            // entry per key.
            if (m_configuration.Fields.ContainsKey(@"StoredCurvesPath"))
            {
                m_configuration.Fields[@"StoredCurvesPath"] = StoredCurvesPath;
            }
            else
            {
                m_configuration.Fields.Add(@"StoredCurvesPath", StoredCurvesPath);
            }

            if (m_configuration.Fields.ContainsKey("DefaultCurveExtension"))
            {
                m_configuration.Fields["DefaultCurveExtension"] = SelectedExportExtension;
            }
            else
            {
                m_configuration.Fields.Add("DefaultCurveExtension", SelectedExportExtension);
            }
            // The Dummy stores its Id "NONE", and a missing endpoint stores null. On the next
            // read, an Id that matches nothing falls back to the manager's current state.
            m_configuration.Fields["Analyzer"] = SelectedAnalyzer.Id;
            m_configuration.Fields["AnalyzerEndpoint"] = SelectedAnalyzerEndpoint?.Id;
            // Applying pushes the chosen analyzer and endpoint to the manager, and the connection
            // state then updates through the ConnectedEndpoint handler.
            ActivateAnalyzer(SelectedAnalyzer);
            ActivateEndpoint(SelectedAnalyzerEndpoint);
        }

        /// <summary>
        /// Asks the selected analyzer to search for endpoints. Results arrive through its
        /// DiscoveredAnalyzers collection, and the Dummy ignores the call.
        /// </summary>
        public void DiscoverySmaartApi()
        {
            SelectedAnalyzer.Discovery();
        }

        public override void ReadOption()
        {
            // A missing, empty or whitespace-only stored path falls back to the plugin's default
            // path.
            if (m_configuration.Fields.ContainsKey("StoredCurvesPath") 
                && !string.IsNullOrWhiteSpace((string) m_configuration.Fields["StoredCurvesPath"]))
            {
                StoredCurvesPath = (string) m_configuration.Fields["StoredCurvesPath"];
            }
            else
            {
                StoredCurvesPath = EQCurvesPlugin.DefaultStoredCurvesPath;
            }

            if (m_configuration.Fields.ContainsKey("DefaultCurveExtension"))
            {
                // The stored value is cast straight to the enum, matching how ApplyOption writes
                // it; a missing key defaults to Smaart.
                SelectedExportExtension = (CurvesExportExtensions)m_configuration.Fields["DefaultCurveExtension"];
            }
            else
            {
                SelectedExportExtension = CurvesExportExtensions.Smaart;
            }

            // The list is rebuilt before the lookup, because the stored Id is matched against
            // AvailableAnalyzers.
            reloadAnalyzersList();
            string selectedAnalyzerId;
            ICurvesAnalyzer selectedAnalyzer = null;
            if (m_configuration.Fields.TryGetValue(@"Analyzer", out selectedAnalyzerId))
                selectedAnalyzer = AvailableAnalyzers.FirstOrDefault(x => x.Id == selectedAnalyzerId);
            // For example, if the stored Id names an analyzer no longer in the list, the lookup
            // yields null and the manager's active analyzer is used. If that is also null, the
            // setter turns it into the Dummy.
            SelectedAnalyzer = selectedAnalyzer ?? m_analyzersManager.ActiveAnalyzer;

            // Runs after SelectedAnalyzer is set, so the endpoint lookup searches the endpoints of
            // the analyzer just chosen.
            reloadDiscoveredAnalyzers();
            string selectedAnalyzerEndpoiontId;
            IAnalyzerEndpoint selectedAnalyzerEndpoint = null;
            if (m_configuration.Fields.TryGetValue(@"AnalyzerEndpoint", out selectedAnalyzerEndpoiontId))
                selectedAnalyzerEndpoint = DiscoveredAnalyzerEnpoints.FirstOrDefault(x => x.Id == selectedAnalyzerEndpoiontId);
            // Without a matching stored endpoint, the analyzer's current connection is kept; for
            // the Dummy this is null.
            SelectedAnalyzerEndpoint = selectedAnalyzerEndpoint ?? SelectedAnalyzer.ConnectedEndpoint;
        }

        public void SelectPath()
        {
            // The dialog opens at the current path, and no owner is passed.
            var selectedPathResult = IoC.Get<IWindowManagerEx>().ShowSelectPathDialog(
                null,
                new SelectPathDialogOptions(SelectPathDialogMode.AllFoldersWithLook)
                {
                    InitialDirectory = StoredCurvesPath
                });
            // A cancelled dialog or a blank selection leaves the stored path unchanged.
            if (selectedPathResult.WasCanceled)
                return;
            if (string.IsNullOrWhiteSpace(selectedPathResult.SelectedPath))
                return;

            StoredCurvesPath = selectedPathResult.SelectedPath;
        }

        /// <summary>
        /// Null-object analyzer standing for "none". Discovery and Connect are no-ops, every other
        /// operation throws NotSupportedException, and its lists and connection are always empty.
        /// </summary>
        private class NoneAnalyzer : ICurvesAnalyzer
        {
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Single shared instance; the private constructor prevents others, so reference
            /// comparisons against Dummy identify the none choice.
            /// </summary>
            public static readonly ICurvesAnalyzer Dummy = new NoneAnalyzer();

            public string Id
            {
                get
                {
                    // Fixed Id written to the configuration when no analyzer is chosen.
                    return "NONE";
                }
            }

            public string Name
            {
                get
                {
                    return LocalizationManager.GetResource<string>(AudioCommonTextKeys.None);
                }
            }

            /// <summary>
            /// Never assigned, so it stays null and the none choice always reads as disconnected.
            /// </summary>
            public IAnalyzerEndpoint ConnectedEndpoint
            {
                get;
                private set;
            }

            public IReadOnlyObservableList<IAnalyzerEndpoint> DiscoveredAnalyzers
            {
                get;
                private set;
            }

            private NoneAnalyzer()
            {
                // An empty list that is never filled, so the mirrored endpoint list stays empty
                // while the Dummy is selected.
                DiscoveredAnalyzers = new SimpleObservableCollection<IAnalyzerEndpoint>().AsReadOnlyObservable();
            }

            public void Discovery()
            {
            }

            public double? ExecuteFindDelay(CurveInfos curveInfos)
            {
                throw new NotSupportedException();
            }

            public GetCurveDataResult GetCurveData(CurveInfos curveInfos)
            {
                throw new NotSupportedException();
            }

            public GetLiveCurvesResult GetCurves()
            {
                throw new NotSupportedException();
            }

            public GetCurveStatusResult GetCurveStatus(CurveInfos curveInfos)
            {
                throw new NotSupportedException();
            }

            public GetGeneratorStatusResult GetGeneratorStatus()
            {
                throw new NotSupportedException();
            }

            public bool SetCurveAverage(CurveInfos curveInfos, AverageEnum state)
            {
                throw new NotSupportedException();
            }

            public bool SetCurveDelayCompensation(CurveInfos curveInfos, double value)
            {
                throw new NotSupportedException();
            }

            public bool SetCurveDelayTracking(CurveInfos curveInfos, bool state)
            {
                throw new NotSupportedException();
            }

            public bool SetCurvePlayStatus(CurveInfos curveInfos, bool state)
            {
                throw new NotSupportedException();
            }

            public bool SetGeneratorLevel(double level)
            {
                throw new NotSupportedException();
            }

            public bool SetGeneratorPlayStatus(bool state)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns true without connecting, so ActivateEndpoint can run safely when nothing is
            /// selected.
            /// </summary>
            public bool Connect(IAnalyzerEndpoint endpoint)
            {
                return true;
            }

            /// <summary>
            /// Unlike Connect, this is not a no-op and throws for the none choice.
            /// </summary>
            public bool Disconnect()
            {
                throw new NotSupportedException();
            }
        }
    }
}
