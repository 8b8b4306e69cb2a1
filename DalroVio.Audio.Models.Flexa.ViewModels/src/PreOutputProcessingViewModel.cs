/*
 * Shows a model's pre-output processing as a list of line view models, one per speaker that has at
 * least one visible way. setDetails rebuilds that list under the collection's write lock when the
 * model is assigned or its Speakers, BridgeState or WayVisibility property changes. It refills
 * each line's Ways from the matching speaker and then resets the selected line to 0. The list is
 * exposed read-only, and each line in it is disposed with this view model.
 */
using System.ComponentModel;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Globalization;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using System.Linq;
using DalroVio.Entities;
using System.ComponentModel.Composition;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class PreOutputProcessingViewModel : EntityViewModelBase, ISignalProcessingLineGroupBlockViewModel, IFlexaTabViewModel
    {
        #region members

        private int m_selectedLine;
        /// <summary>
        /// Changed only inside setDetails while its write lock is held; other code reads it through
        /// PreOutputProcessingLines.
        /// </summary>
        private readonly ThreadSafeObservableCollection<PreOutputProcessingLineViewModel> m_preOutputProcessingLines;

        #endregion

        #region properties

        public int SelectedLine
        {
            get => m_selectedLine;
            set
            {
                if (m_selectedLine == value)
                    return;

                m_selectedLine = value;
                NotifyOfPropertyChange(() => SelectedLine);
                NotifyOfPropertyChange(nameof(SelectedLine));
            }
        }

        public IReadOnlyBindableCollection<PreOutputProcessingLineViewModel> PreOutputProcessingLines { get; }

        #endregion

        #region methods

        public PreOutputProcessingViewModel()
        {
            m_preOutputProcessingLines = new ThreadSafeObservableCollection<PreOutputProcessingLineViewModel>();
            PreOutputProcessingLines = ((IObservableCollection<PreOutputProcessingLineViewModel>)m_preOutputProcessingLines).AsReadOnlyBindable();
        }
        #endregion

        #region IFlexaTabViewModel

        public string Description => LocalizationManager.GetResource<string>(TextKeysFlexa.TEXT_SpeakerEq);

        #endregion

        #region IAlarmViewModelBase

        public bool IsInAlarm => false;

        #endregion

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            setDetails();
        }

        #region protected methods

        protected override void DisposeManagedResources()
        {
            foreach (PreOutputProcessingLineViewModel preOutputProcessingLine in m_preOutputProcessingLines)
                preOutputProcessingLine.Dispose();

            base.DisposeManagedResources();
        }

        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
            if (e.PropertyName == "Speakers"
                || e.PropertyName == "BridgeState"
                || e.PropertyName == "WayVisibility")
            {
                setDetails();
            }
        }

        /// <summary>
        /// One "*" per way of the model, joined by commas: three ways give "*,*,*", and no ways
        /// give an empty string.
        /// </summary>
        public string RowsDefinitions => string.Join(",", Enumerable.Repeat("*", Model.Ways.Count).ToArray());

        #endregion protected methods

        private void setDetails()
        {
            // Speakers and processing lines are matched by index, so ProcessingLines needs an
            // entry for every speaker index that reaches the lookup.
            using (WriteLockToken token = m_preOutputProcessingLines.Lock.CreateWriteToken())
            {
                token.Acquire();
                // remove all the form view model
                m_preOutputProcessingLines.Clear();

                for (int lineIndex = 0; lineIndex < Model.Speakers.Count; lineIndex++)
                {
                    Speaker speaker = Model.Speakers[lineIndex];

                    // Speakers with no visible way get no line, so positions in the rebuilt list
                    // can differ from speaker indices.
                    if (speaker.Ways.Count(x => x.State.IsVisible) <= 0)
                        continue;

                    PreOutputProcessingLineViewModel lineVm = ViewModelManager.GetViewModel<PreOutputProcessingLineViewModel>(Model.PreOutputProcessing.ProcessingLines[lineIndex]);

                    if(lineVm == null)
                        continue;
                
                    lineVm.Parent = this;
                    // Clearing first keeps a rebuild from adding a way twice when the same line
                    // view model is returned again. Each Clear and Add also re-runs the line's
                    // speaker hook and page check.
                    lineVm.Ways.Clear();
                    // Iterates over a copy of the speaker's ways.
                    foreach (Way way in speaker.Ways.ToList())
                    {
                        WayViewModel wayVm = ViewModelManager.GetViewModel<WayViewModel>(way);

                        if (wayVm != null)
                            lineVm.Ways.Add(wayVm);
                    }

                    m_preOutputProcessingLines.Add(lineVm);
                }
            }

            // RowsDefinitions is computed on read, so its change is announced after each rebuild.
            NotifyOfPropertyChange(() => RowsDefinitions);

            // The setter notifies only on change, so a rebuild with SelectedLine already 0 raises
            // nothing for it.
            SelectedLine = 0;
        }
    }
}
