/*
 * Collects one or more lines of SpeakerMates and lets the user pick a speaker preset for each.
 * Each line is wrapped in a chooser whose cascading setters narrow brand, then family, then model,
 * then application, then transformer tap; the chooser's constructor preselects from the mates'
 * shared preset id or their brand and model names. The modal listens to each chooser's IsConfirmed
 * and ChosenApplication to recompute CanProceed, which requires every line to be confirmed with an
 * application. Proceed runs on a background task guarded by IsAdding. It first moves mates to
 * their sorted positions, then creates speaker entities per line, assigns them to the line's
 * container and mates, and chains them with connections.
 */
namespace Armonia.UI.ViewModels.OfflineObjectsFinder;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Armonia.UI.ViewModels.Localization;
using Caliburn.Micro;
using DalroVio.Audio.Common.Localization;
using DalroVio.Audio.Entities.SpeakerMates;
using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Windows.Extensions;
using DalroVio.Audio.Windows.Speakers;
using DalroVio.BaseImplementations;
using DalroVio.Entities;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Windows.Speakers;
using DalroVio.Extensions;
using DalroVio.Globalization.Extensions;
using DalroVio.MVVM.Windows;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.MVVM.Windows.Interfaces;
using LogManager = DalroVio.Diagnostics.Logging.LogManager;

/// <summary>
/// Modal that asks to confirm a line made of one or more SpeakerMates and to chose a suitable SpeakerPreset to represent it.
/// </summary>
public class SpeakerMateAddModal : BaseScreen
{
    /// <summary>
    /// Per-line selection state. Setting a level clears the level below through its setter, which
    /// in turn clears everything under it. Each level's list is refilled from Finder's presets
    /// filtered by all upper choices, and a list with exactly one entry is selected automatically,
    /// so one change can settle several levels at once.
    /// </summary>
    public class SpeakerMatePresetChooser : DisposablePropertyChangedBase
    {
        /// <summary>
        /// The constructor writes these backing fields directly to preselect values without running
        /// the setters, because the setters would clear the lower levels again.
        /// </summary>
        private SpeakerConfiguration m_chosenApplication;
        private string m_chosenBrand;
        private string m_chosenFamily;
        private TransformerPowerTap m_chosenMode;
        private string m_chosenModel;
        private bool m_isConfirmed;

        public BindableCollection<SpeakerConfiguration> AvailableApplications { get; }

        public BindableCollection<string> AvailableBrands { get; }

        public BindableCollection<string> AvailableFamilies { get; }

        public BindableCollection<string> AvailableModels { get; }

        public BindableCollection<TransformerPowerTap> AvailableModes { get; }

        /// <summary>
        /// Set to false only when the mates' shared preset id matched a known preset; brand, family
        /// and model are then each pinned to a single entry.
        /// </summary>
        public bool CanChangeBrandFamilyModel { get; }

        public SpeakerConfiguration ChosenApplication
        {
            get => m_chosenApplication;
            set
            {
                // When the setter reports no change, the method returns early, so reassigning the
                // same application keeps the chosen mode.
                if (!SetPropertyValueWithPropertyEvents(value, ref m_chosenApplication))
                {
                    return;
                }

                // Clearing the application also withdraws confirmation, so the modal's CanProceed
                // falls back to false.
                if (m_chosenApplication == null)
                {
                    IsConfirmed = false;
                    ChosenMode = null;
                    AvailableModes.Clear();
                    return;
                }

                // Only a single-way, Hi-Z capable preset offers transformer taps. Each tap of each
                // voltage group becomes one TransformerPowerTap; for example, two groups with two
                // and one taps yield three modes.
                if (m_chosenApplication.HiZCapable && m_chosenApplication.Ways.Count == 1)
                {
                    // The mode is reset before refilling, so a mode from the previous application
                    // never stays selected.
                    ChosenMode = null;
                    AvailableModes.Clear();
                    foreach (RatedPowerTapsConfiguration tap in m_chosenApplication.Ways[0].RatedPower.Tapses)
                    {
                        AvailableModes.AddRange(tap.Taps.Select(c => new TransformerPowerTap(c, tap.Voltage)));
                    }
                }
                else
                {
                    ChosenMode = null;
                    AvailableModes.Clear();
                }
            }
        }

        public string ChosenBrand
        {
            get => m_chosenBrand;
            set
            {
                if (!SetPropertyValueWithPropertyEvents(value, ref m_chosenBrand))
                {
                    return;
                }

                // Clearing the family here also clears model, application and mode through their
                // own setters.
                ChosenFamily = null;

                if (value == null)
                {
                    AvailableFamilies.Clear();
                    return;
                }

                // Families are the distinct family names among presets of the new brand;
                // ChosenBrand already returns the new value because the field was set above.
                AvailableFamilies.Initialize(Modal.Finder.GetSpeakerPresets()
                    .Where(x => x.BrandName == ChosenBrand)
                    .Select(x => x.FamilyName)
                    .Distinct());

                // Auto-selection cascades: a brand with a single family selects that family, which
                // lists its models and may select one in turn.
                if (AvailableFamilies.Count == 1)
                {
                    ChosenFamily = AvailableFamilies[0];
                }
            }
        }

        public string ChosenFamily
        {
            get => m_chosenFamily;
            set
            {
                if (!SetPropertyValueWithPropertyEvents(value, ref m_chosenFamily))
                {
                    return;
                }

                // Clearing the model here also resets the application and mode through their
                // setters.
                ChosenModel = null;

                if (value == null)
                {
                    AvailableModels.Clear();
                    return;
                }

                AvailableModels.Initialize(Modal.Finder.GetSpeakerPresets()
                    .Where(x => x.BrandName == ChosenBrand && x.FamilyName == ChosenFamily)
                    .Select(x => x.ModelName)
                    .Distinct());

                if (AvailableModels.Count == 1)
                {
                    ChosenModel = AvailableModels[0];
                }
            }
        }

        public TransformerPowerTap ChosenMode
        {
            get => m_chosenMode;
            set => SetPropertyValueWithPropertyEvents(value, ref m_chosenMode);
        }

        public string ChosenModel
        {
            get => m_chosenModel;
            set
            {
                if (!SetPropertyValueWithPropertyEvents(value, ref m_chosenModel))
                {
                    return;
                }

                // Applications are whole preset objects, one per configuration sharing this brand,
                // family and model. A single match is selected through the setter so its modes are
                // filled.
                ChosenApplication = null;

                if (value == null)
                {
                    AvailableApplications.Clear();
                    return;
                }

                AvailableApplications.Initialize(Modal.Finder.GetSpeakerPresets()
                    .Where(x => x.BrandName == ChosenBrand && x.FamilyName == ChosenFamily && x.ModelName == ChosenModel));

                if (AvailableApplications.Count == 1)
                {
                    ChosenApplication = AvailableApplications[0];
                }
            }
        }

        public bool IsConfirmed
        {
            get => m_isConfirmed;
            set => SetPropertyValueWithPropertyEvents(value, ref m_isConfirmed);
        }

        public SpeakerMateLineWrapper Line { get; }

        public SpeakerMateAddModal Modal { get; }

        /// <summary>
        /// Preselection is tried in two ways. First, a preset id shared by every mate is used;
        /// second, a brand name and then a model name shared by every mate are matched
        /// case-insensitively. Anything not matched stays empty for the user to choose.
        /// </summary>
        public SpeakerMatePresetChooser(SpeakerMateAddModal modal, SpeakerMateLineWrapper line)
        {
            Modal = modal;
            Line = line;

            var speakerPresetsByBrand = modal.Finder.GetSpeakerPresets().GroupBy(x => x.BrandName).ToList();

            CanChangeBrandFamilyModel = true;
            AvailableBrands = new(speakerPresetsByBrand.Select(x => x.Key));
            AvailableFamilies = new();
            AvailableModels = new();
            AvailableApplications = new();
            AvailableModes = new();

            // The mates' ids must all agree. An id that is null, empty or made only of '0'
            // characters counts as having no preset and falls through to name matching.
            if (line.Mates.Select(x => x.Mate.SpeakerPresetId).AllTheSame())
            {
                string? id = line.Mates.Select(x => x.Mate.SpeakerPresetId).FirstOrDefault();

                if (!string.IsNullOrEmpty(id?.Trim('0')))
                {
                    List<SpeakerConfiguration> speakerPresets = speakerPresetsByBrand
                        .SelectMany(x => x)
                        .Where(x => x.SpeakerPresetId.Equals(id, StringComparison.OrdinalIgnoreCase))
                        .ToList();

                    // Several presets can share one id. The first preset supplies brand, family
                    // and model, and all of them become applications.
                    if (speakerPresets.Count > 0)
                    {
                        SpeakerConfiguration speakerPreset = speakerPresets[0];

                        CanChangeBrandFamilyModel = false;
                        AvailableBrands.Clear();
                        AvailableBrands.Add(speakerPreset.BrandName);
                        m_chosenBrand = speakerPreset.BrandName;
                        AvailableFamilies.Add(speakerPreset.FamilyName);
                        m_chosenFamily = speakerPreset.FamilyName;
                        AvailableModels.Add(speakerPreset.ModelName);
                        m_chosenModel = speakerPreset.ModelName;

                        AvailableApplications.AddRange(speakerPresets);
                        if (AvailableApplications.Count == 1)
                        {
                            // The setter is used here instead of the field so that the modes for
                            // the application are built.
                            ChosenApplication = AvailableApplications[0];
                        }
                    }

                    // Returns even when no preset matched the id, so name matching is never tried
                    // for a line carrying a non-empty id.
                    return;
                }
            }

            // Sameness is checked on lowercased names, and the brand key is matched with
            // OrdinalIgnoreCase. The stored brand keeps the preset's own spelling, which the later
            // setters compare with ==.
            if (line.Mates.Select(x => x.Mate.BrandName.ToLower()).AllTheSame())
            {
                string? desiredBrand = line.Mates.FirstOrDefault()?.Mate.BrandName;

                var sameBrand = speakerPresetsByBrand
                    .FirstOrDefault(x => x.Key.Equals(desiredBrand, StringComparison.OrdinalIgnoreCase));

                if (sameBrand != null)
                {
                    m_chosenBrand = sameBrand.Key;
                    AvailableFamilies.AddRange(sameBrand.Select(x => x.FamilyName).Distinct());

                    if (line.Mates.Select(x => x.Mate.ModelName.ToLower()).AllTheSame())
                    {
                        string? desiredModel = line.Mates.FirstOrDefault()?.Mate.ModelName;

                        var sameModel = sameBrand
                            .GroupBy(x => x.ModelName)
                            .ToList()
                            .FirstOrDefault(x => x.Key.Equals(desiredModel, StringComparison.OrdinalIgnoreCase));

                        if (sameModel != null)
                        {
                            // The family is taken from the first preset of the matching model, and
                            // the model list shows only that family's models. If a model name
                            // exists in two families of the brand, the first group's family wins.
                            m_chosenFamily = sameModel.First().FamilyName;
                            AvailableModels.AddRange(sameBrand.Where(x => x.FamilyName == m_chosenFamily).Select(x => x.ModelName).Distinct());
                            m_chosenModel = sameModel.Key;

                            AvailableApplications.AddRange(sameModel);
                            if (AvailableApplications.Count == 1)
                            {
                                ChosenApplication = AvailableApplications[0];
                            }
                        }
                    }
                }
            }
        }
    }

    private bool m_canProceed;
    private bool m_isAdding;

    public bool CanProceed
    {
        get => m_canProceed;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_canProceed);
    }

    public OfflineObjectsFinder Finder { get; }

    public bool IsAdding
    {
        get => m_isAdding;
        private set => this.SetPropertyValueWithPropertyEvents(value, ref m_isAdding);
    }

    /// <summary>
    /// Holds one chooser per incoming line, in the order of linesToAdd.
    /// </summary>
    public List<SpeakerMatePresetChooser> Lines { get; }

    public SpeakerMateAddModal(OfflineObjectsFinder finder, IEnumerable<SpeakerMateLineWrapper> linesToAdd)
    {
        Finder = finder;

        List<SpeakerMatePresetChooser> lines = new();
        foreach (SpeakerMateLineWrapper line in linesToAdd)
        {
            SpeakerMatePresetChooser wrapper = new(this, line);
            // The handler is attached after construction, so the constructor's preselection raises
            // no update. CanProceed starts false, which agrees with IsConfirmed starting false.
            wrapper.PropertyChanged += wrapper_PropertyChanged;
            lines.Add(wrapper);
        }

        Lines = lines;

        DisplayName = TextKeysArmoniaVm.SuggestedPresets.GetString();
    }

    private void wrapper_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Only these two properties feed CanProceed. A cleared application also resets
        // IsConfirmed, and both changes arrive here.
        if (e.PropertyName == nameof(SpeakerMatePresetChooser.IsConfirmed) ||
            e.PropertyName == nameof(SpeakerMatePresetChooser.ChosenApplication))
        {
            updateCanProceed();
        }
    }

    private void updateCanProceed()
    {
        // All over an empty list is true, but this runs only on chooser events, so a modal with no
        // lines keeps CanProceed false.
        CanProceed = Lines.All(x => x.IsConfirmed && x.ChosenApplication != null);
    }

    protected override void OnDeactivate(bool close)
    {
        // Handlers are detached and choosers disposed only on close. Plain deactivation keeps
        // every selection.
        if (close)
        {
            foreach (SpeakerMatePresetChooser line in Lines)
            {
                line.PropertyChanged -= wrapper_PropertyChanged;
                line.Dispose();
            }

            Lines.Clear();
        }

        base.OnDeactivate(close);
    }

    public void IgnoreAll()
    {
        TryClose();
    }

    public void Proceed()
    {
        // The check is repeated inside the task because state can change between scheduling and
        // running.
        if (!CanProceed || IsAdding)
        {
            return;
        }

        Task.Factory.StartNewSingle(async () =>
        {
            if (!CanProceed || IsAdding)
            {
                return;
            }

            // IsAdding is set inside the task and reset in finally, so it is cleared again on
            // success, on early return and on exception.
            IsAdding = true;

            try
            {
                bool succeeded = true;

                // Lines are processed concurrently, and the mates within a line in order.
                // succeeded is only ever written false, so concurrent writes agree.
                await Parallel.ForEachAsync(Lines, async (line, ct) =>
                {
                    foreach (SpeakerMateWrapper mateWrapper in line.Line.Mates)
                    {
                        if (mateWrapper.Mate.Position != mateWrapper.SortedIndex)
                        {
                            // On failure, continue skips syncing this wrapper's Position, leaving
                            // it at the old value.
                            if (!await mateWrapper.Mate.SetPosition(mateWrapper.SortedIndex, ct))
                            {
                                succeeded = false;
                                continue;
                            }
                        }

                        if (mateWrapper.Position != mateWrapper.Mate.Position)
                        {
                            mateWrapper.Position = mateWrapper.Mate.Position;
                        }
                    }
                });

                // Any failed move stops before any speaker is created and leaves the modal open.
                if (!succeeded)
                {
                    IoC.Get<IWindowManagerEx>().ShowMessageBox(
                        null,
                        TextKeysArmoniaVm.ErrorsWhileAddingSpeakerMates.GetString(),
                        AudioCommonTextKeys.Error.GetString(),
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    return;
                }

                foreach (SpeakerMatePresetChooser line in Lines)
                {
                    // Mates are ordered by SortedIndex so that the n-th created speaker receives
                    // the n-th mate.
                    List<ISpeakerMate> mates = line.Line.Mates
                        .OrderBy(x => x.SortedIndex)
                        .Select(x => x.Mate)
                        .ToList();
                    var speakerable = line.Line.Speakerable;
                    var cc = (IEntity)speakerable.RootElement();

                    // Asks for one speaker per mate. The transformer flag is true only when a mode
                    // was chosen, and ChosenMode is passed even when it is null.
                    Finder.AddSpeakerEntities(
                        line.ChosenApplication,
                        SpeakerArrayGroup.MasterBridgeA,
                        mates.Count,
                        SpeakerParallelMode.Bridge,
                        1,
                        line.ChosenMode != null,
                        line.AvailableModes,
                        line.ChosenMode!,
                        0,
                        out List<ISpeaker> speakers);

                    // An empty result logs the line's root entity and channel, then moves on to
                    // the next line without a message box.
                    if (speakers.Count == 0)
                    {
                        succeeded = false;
                        LogManager.WriteError($"Can't add SpeakerMates for {cc.GetLogInfos()} CH{speakerable.GlobalIndex}: An error occurred while adding the speaker to the Workspace");
                    }
                    else
                    {
                        ISpeaker? prevSpeaker = null;
                        int index = 0;
                        foreach (ISpeaker speaker in speakers)
                        {
                            // index advances only after a successful assignment, so mates are
                            // handed out in order to the speakers that were assigned.
                            if (!speaker.Assign(speakerable.SpeakerableContainer))
                            {
                                LogManager.WriteError($"Can't assign SpeakerMates for {cc.GetLogInfos()} CH{speakerable.GlobalIndex}: An error occurred while assigning the speaker preset");
                                succeeded = false;
                            }
                            else
                            {
                                speaker.AssignSpeakerMate(mates.ElementAt(index));
                                index++;
                                if (prevSpeaker != null)
                                {
                                    // Each assigned speaker is linked from the previous assigned
                                    // one. For speakers A, B and C this adds A_src to B_trg and
                                    // B_src to C_trg; a speaker that fails assignment is left out
                                    // of the chain.
                                    Finder.AddConnection(prevSpeaker.Id.ToString() + "_src", speaker.Id.ToString() + "_trg");
                                }

                                prevSpeaker = speaker;
                            }
                        }

                        // succeeded accumulates across lines. After one line fails, every later
                        // line with created speakers shows this message again.
                        if (!succeeded)
                        {
                            IoC.Get<IWindowManagerEx>().ShowMessageBox(
                                null,
                                TextKeysArmoniaVm.ErrorsWhileAddingSpeakerMates.GetString(),
                                AudioCommonTextKeys.Error.GetString(),
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                    }
                }

                // Reached whenever the reorder phase succeeded, so the modal closes even if some
                // lines failed to create or assign speakers.
                TryClose();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the modal stays open; IsAdding is still reset below.
                ex.LogAsError();
            }
            finally
            {
                IsAdding = false;
            }
        });
    }
}
