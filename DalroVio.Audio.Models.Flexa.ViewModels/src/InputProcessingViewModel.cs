/*
 * Builds the tab's list of input processing line view models from the speakers of the Flexa model
 * two levels above this block. Speaker i is paired with processing line i. Each speaker with at
 * least one visible way adds one line, and each line records where its ways start in the running
 * count of visible ways. The list is rebuilt whenever the Flexa model reports a change to Speakers
 * or to WayVisibility.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Windows.ViewModels;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;

using static DalroVio.Audio.Models.Flexa.Localization.TextKeysFlexa;

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    [Export]
    public class InputProcessingViewModel : GenericProcessingBlockWithLinesViewModel<InputProcessing>, IFlexaTabViewModel
    {
        private readonly SimpleObservableCollection<InputProcessingLineViewModel> m_inputProcessingLines;
        /// <summary>
        /// Serializes rebuilds so that two concurrent rebuilds cannot interleave Clear and Add on
        /// the shared collection.
        /// </summary>
        private readonly object m_speakersConfigLock = new object();
        private Flexa m_modelParent;

        public string Description
        {
            get
            {
                // Advanced EQ takes precedence over user EQ. With no parent model yet, the
                // user-block text is returned.
                return m_modelParent?.Model is ISupportAdvancedEq
                    ? TEXT_AdvEq.GetString()
                    : m_modelParent?.Model is ISupportUserEQ
                        ? TEXT_UserEq.GetString() : TEXT_UserBlock.GetString();
            }
        }

        public bool IsInAlarm => false;

        public DalroVio.MVVM.Windows.Collections.ReadOnlyBindableCollection<InputProcessingLineViewModel> InputProcessingLines { get; }

        /// <summary>
        /// There is one star per processing line in the model, not per line added to the list. For
        /// example, three processing lines give "*,*,*".
        /// </summary>
        public string RowsDefinitions => string.Join(",", Enumerable.Repeat("*", Model.ProcessingLines.Count).ToArray());

        public InputProcessingViewModel()
        {
            m_inputProcessingLines = new SimpleObservableCollection<InputProcessingLineViewModel>();
            InputProcessingLines = ((IObservableCollection<InputProcessingLineViewModel>)m_inputProcessingLines).AsReadOnlyBindable();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Flexa.Speakers)
                || e.PropertyName == "WayVisibility")
            {
                setSpeakersDetails();
            }
        }

        private void setSpeakersDetails()
        {
            lock (m_speakersConfigLock)
            {
                m_inputProcessingLines.Clear();

                int wayIndex = 0,
                    numberOfProcessingLines = Model.ProcessingLines.Count;

                // The loop stops at the shorter of the speaker list and the processing-line list.
                for (int i = 0; i < m_modelParent.Speakers.Count && i < numberOfProcessingLines; i++)
                {
                    var visibleWaysPerSpeaker = m_modelParent.Speakers[i].Ways.Count(x => x.State.IsVisible);

                    if (visibleWaysPerSpeaker > 0)
                    {
                        if (ViewModelManager.GetViewModel<InputProcessingLineViewModel>(Model.ProcessingLines[i]) is InputProcessingLineViewModel inputP)
                        {
                            inputP.Parent = this;
                            inputP.FirstWayIndex = wayIndex;
                            m_inputProcessingLines.Add(inputP);

                            wayIndex += visibleWaysPerSpeaker;
                        }
                    }
                }
            }

            // The notification and the selection reset run outside the lock, after the list is
            // complete.
            OnPropertyChanged(nameof(RowsDefinitions));

            SelectedLine = 0;
        }

        protected override void DisposeComponents()
        {
            if (m_modelParent != null)
            {
                // Unsubscribing stops the parent model from triggering rebuilds after disposal.
                m_modelParent.PropertyChanged -= Model_PropertyChanged;
            }

            if (m_inputProcessingLines != null)
            {
                foreach (var l_InputL in m_inputProcessingLines)
                {
                    l_InputL.Dispose();
                }
            }

            base.DisposeComponents();
        }

        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();

            // Assumes the grandparent is a Flexa; the cast throws otherwise.
            m_modelParent = (Flexa)Model.Parent.Parent;

            setSpeakersDetails();

            // Subscribing after the first build means that build cannot be re-entered by an event.
            m_modelParent.PropertyChanged += Model_PropertyChanged;
        }
    }
}
