/*
 * Maintains the list of pre-output processing lines shown on a tab, with one line per speaker that
 * has at least one visible way. setDetails rebuilds the list under the collection's write lock
 * each time a model is assigned or its Speakers, BridgeState or WayVisibility property changes.
 * Each line view model is fetched from ViewModelManager and refilled with the way view models of
 * its speaker. After each rebuild, RowsDefinitions is re-announced and SelectedLine goes back to
 * 0. The view model disposes the lines it holds when it is disposed.
 */
#region Using Directives

using System.ComponentModel;
using System.Linq;
using System;

using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Collections;
using DalroVio.Globalization;
using Extensions = DalroVio.MVVM.Collections.IObservableListExtensions;
using System.ComponentModel.Composition;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Resources;
using DalroVio.Audio.Models.Flexa.Localization;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.MVVM.Collections;

using ReaderWriterLockSlimExtensions = DalroVio.Extensions.ReaderWriterLockSlimExtensions;
using WriteLockToken = DalroVio.Extensions.WriteLockToken;
using DalroVio.Collections.Threading;
using DalroVio.MVVM;

#endregion

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// ViewModel for the page <see cref="PreOutputProcessingView"/> 
    /// </summary>
    [Export]
    public class PreOutputProcessingViewModel : EntityViewModelBase, ISignalProcessingLineGroupBlockViewModel, IFlexaTabViewModel
    {
        #region VARIABLES

        /// <summary>
        /// 0-based index into the rebuilt line list; setDetails resets it to 0 after every rebuild.
        /// </summary>
        private int m_selectedLine;
        
        /// <summary>
        /// Writable backing list; its Lock guards the rebuild in setDetails, while bindings see it
        /// only through the read-only PreOutputProcessingLines wrapper.
        /// </summary>
        private readonly ThreadSafeObservableCollection<PreOutputProcessingLineViewModel> m_preOutputProcessingLines;
      
        #endregion

        #region PROPERTIES

        /// <summary>
        /// BINDABLE PROPERTY [ 0-based index ]
        /// Gets/Sets selected index
        /// </summary>
        public int SelectedLine
        {
            get
            {
                return m_selectedLine;
            }
            set
            {
                // Unchanged values return early, so setting the same index raises no notification.
                if (m_selectedLine == value)
                {
                    return;
                }

                m_selectedLine = value;

                this.NotifyOfPropertyChange(() => SelectedLine);
                NotifyOfPropertyChange("SelectedLine");
            }
        }


        /// <summary>
        /// BINDABLE PROPERTY
        /// Gets collection of <see cref="PreOutputProcessingLineViewModel"/>
        /// </summary>
        public IReadOnlyBindableCollection<PreOutputProcessingLineViewModel> PreOutputProcessingLines { get; }

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Initializes class and creates <see cref="PreOutputProcessingViewModel"/> instance.
        /// </summary>
        public PreOutputProcessingViewModel()
            : base()
        {
            m_preOutputProcessingLines = new ThreadSafeObservableCollection<PreOutputProcessingLineViewModel>();
            // Bound views observe changes to the backing collection through this wrapper but
            // cannot modify it.
            PreOutputProcessingLines = Extensions.AsReadOnlyBindable(m_preOutputProcessingLines);
        }

        #endregion

        #region VIEWMODEL BASE OVERRIDES

        public object DisplayImage
        {
            get
            {
                return DalroVio.Audio.Models.Flexa.Resources.Resources.BRUSH_SpeakerEqTab;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description
        {
            get
            {
                // The localized text is looked up again on every read.
                return LocalizationManager.GetResource<string>(TextKeys.Instance.TEXT_SpeakerEq);
            }
        }
        /// <summary>
        /// Is Device page in alarm
        /// </summary>
        public bool IsInAlarm
        {
            get
            {
                // This tab never reports an alarm.
                return false;
            }
        }

        /// <summary>
        /// Refreshes all bindable properties.
        /// </summary>
        protected override void OnModelAssigned()
        {
            base.OnModelAssigned();
            // Runs after the base class has finished its own handling, so Model is available when
            // the line list is built.
            setDetails();
        }

        #endregion

        #region IDISPOSABLE OVERRIDES

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Each line view model in the current list is disposed before the base class releases
            // its own resources.
            foreach (var line in m_preOutputProcessingLines)
            {
                line.Dispose();
            }
            base.DisposeManagedResources();
        }

        #endregion

        #region EVENT HANDLERS

        /// <summary>
        /// Handles on entity property changed event.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e"><see cref="PropertyChangedEventArgs"/></param>
        protected override void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnEntityPropertyChanged(sender, e);
            // Only these three entity properties trigger a full rebuild; other property changes
            // leave the list untouched.
            if (e.PropertyName == "Speakers" || 
                e.PropertyName == "BridgeState" || 
                e.PropertyName == "WayVisibility")
            {
                setDetails();
            }
        }

        #endregion       


        #region HELPERS
        public string RowsDefinitions
        {
            get
            {
                // Produces one star-sized row per way of the model; for example, 3 ways give
                // "*,*,*", and 0 ways give an empty string.
                return string.Join(",", Enumerable.Repeat("*", this.Model.Ways.Count).ToArray());
            }
        }
        private void setDetails()
        {
            // The write token keeps other users of the collection's lock out while the list is
            // cleared and refilled.
            using (var token = ReaderWriterLockSlimExtensions.CreateWriteToken(m_preOutputProcessingLines.Lock))
            {
                token.Acquire();
                // The rebuild starts from an empty list, so lines for speakers that are no longer
                // shown drop out.
                m_preOutputProcessingLines.Clear();
                PreOutputProcessingLineViewModel ViewModel;
                for (int i = 0; i < Model.Speakers.Count; i++)
                {
                    var speaker = Model.Speakers[i];
                    // Speakers whose ways are all hidden get no line, so the list can be shorter
                    // than Model.Speakers.
                    if (speaker.Ways.Count(x => x.State.IsVisible) > 0)
                    {
                        // The speaker index i is also used to pick the processing line, which
                        // requires ProcessingLines to line up with Speakers and be at least as
                        // long.
                        ViewModel = ViewModelManager.GetViewModel<PreOutputProcessingLineViewModel>(Model.PreOutputProcessing.ProcessingLines[i]);
                        if (ViewModel != null)
                        {
                            ViewModel.Parent = this;
                            // Clearing first keeps way view models from a previous rebuild from
                            // piling up in the reused line view model.
                            ViewModel.Ways.Clear();
                            // Every way of the speaker is added, visible or not; ToList takes a
                            // snapshot before the loop starts.
                            foreach (var way in speaker.Ways.ToList())
                            {
                                
                                // Ways that resolve to no view model are skipped without error.
                                var wayviewmodel = ViewModelManager.GetViewModel<WayViewModel>(way);
                                if (wayviewmodel != null)
                                {
                                    ViewModel.Ways.Add(wayviewmodel);
                                }
                            }

                            m_preOutputProcessingLines.Add(ViewModel);
                        }
                    }
                }
            }
            // Raised after the lock is released, so listeners reading the collection are not
            // blocked.
            this.NotifyOfPropertyChange(() => RowsDefinitions);
            // Goes back to the first line; if the index is already 0, the setter returns early and
            // raises nothing.
            SelectedLine = 0;
        }

        #endregion
    }
}
