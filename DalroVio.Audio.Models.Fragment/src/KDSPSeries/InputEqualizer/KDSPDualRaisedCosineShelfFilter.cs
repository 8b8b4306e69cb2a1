/*
 * Sends edits of a dual raised cosine shelf filter's parameters to the parent KDSPAmplifier as DSP
 * commands. After base initialization, a PropertyChanging handler is attached to each of the eight
 * parameter properties. Each handler reacts only when that property's EditableState is changing.
 * It reads the new value from the typed event args and passes it to a per-parameter method. That
 * method checks CanInvokeSetCommand, builds the matching Set command and queues it on the
 * amplifier with a fixed delay. The command is addressed by the channel's DSP identifier, this
 * filter's Id and, for paired parameters, side A or B.
 */
namespace DalroVio.Audio.Models.KDSPSeries.InputEqualizer;

using DalroVio.Audio.Common.Commands.InputEqualizer;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Models.InputEqualizer;
using DalroVio.Entities;
using System.Diagnostics.CodeAnalysis;
using System;

public class KDSPDualRaisedCosineShelfFilter : DualRaisedCosineShelfFilter
{
    #region Constants

    /// <summary>
    /// Delay passed to InvokeCommand with every command built here; how it is applied is decided
    /// inside the amplifier.
    /// </summary>
    private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(500);

    /// <summary>
    /// Passed as the third InvokeCommand argument for every command here, so all calls share the
    /// same false setting.
    /// </summary>
    private const bool RESET_DEADLINE = false;

    #endregion Constants

    #region Constructors

    /// <inheritdoc/>
    public KDSPDualRaisedCosineShelfFilter(uint id) : base(id) { }

    #endregion Constructors

    #region Methods

    /// <inheritdoc/>
    protected override void InitializeComponents()
    {
        // important to invoke the base class method
        base.InitializeComponents();

        // Handlers hang on PropertyChanging, so each command is built from the event's NewValue
        // before the property itself holds it. Reading the property inside a handler would still
        // give the old value.
        Enable.PropertyChanging += OnEnablePropertyChanging;
        FrequencyA.PropertyChanging += OnFrequencyAPropertyChanging;
        FrequencyB.PropertyChanging += OnFrequencyBPropertyChanging;
        GainA.PropertyChanging += OnGainAPropertyChanging;
        GainB.PropertyChanging += OnGainBPropertyChanging;
        Type.PropertyChanging += OnTypePropertyChanging;
        SlopeA.PropertyChanging += OnSlopeAPropertyChanging;
        SlopeB.PropertyChanging += OnSlopeBPropertyChanging;
    }

    /// <summary>
    /// Returns true only when a parent KDSPAmplifier exists, is not initializing, and
    /// SynchronizeEditableFromRemote holds false. For example, a null flag gives false, true gives
    /// false, and false gives true.
    /// </summary>
    private bool CanInvokeSetCommand()
    {
        // check if the parent amplifier is synchronized and not intialing
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        // A missing parent or an amplifier still initializing both fall through to false, so no
        // command is sent during setup.
        if (amplifier is not null && !amplifier.IsInitializing) {

            return amplifier.SynchronizeEditableFromRemote.HasValue &&
                    !amplifier.SynchronizeEditableFromRemote.Value;
        }

        return false;
    }

    internal void _OnLinkDown() { }

    #region Refactor proporties

    [SuppressMessage("Major Code Smell", "S1121:Assignments should not be made from within sub-expressions", Justification = "<Pending>")]
    private void OnEnablePropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        // Changes to any other member of Enable are ignored. When EditableState changes, the
        // direct cast requires the args to be the generic DalroVio type with bool; any other args
        // type throws InvalidCastException.
        if (e.PropertyName.Equals(nameof(Enable.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<bool>)e;

            OnEnableEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnEnableEditableStateChanging(bool oldValue, bool newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        // The amplifier is looked up here as well as inside CanInvokeSetCommand, because this
        // local reference is the one InvokeCommand is called on.
        if (amplifier is not null && CanInvokeSetCommand()) {

            // The channel identifier comes from casting Layer.Equalizer to KDSPInputEqualizer.
            // Enable applies to the whole filter, so unlike the paired parameters no A/B side is
            // passed.
            var command = new SetFilterEnable(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnFrequencyAPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(FrequencyA.EditableState))) {

            // Frequency, gain and slope all arrive as double, so this cast needs generic args of
            // double.
            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnFrequencyAEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnFrequencyAEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // The double is narrowed to float for the command. For example, 1000.0 stays exact,
            // but 0.1 becomes about 0.10000000149.
            var command = new SetFilterFrequency(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnFrequencyBPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(FrequencyB.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnFrequencyBEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnFrequencyBEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // Identical to the side A method except for the B identifier, so both frequencies
            // reach the device through the same command type.
            var command = new SetFilterFrequency(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnGainAPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(GainA.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnGainAEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnGainAEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // Gain uses the same channel, Id and side addressing as frequency, with the value
            // likewise narrowed to float.
            var command = new SetFilterGain(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnGainBPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(GainB.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnGainBEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnGainBEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            var command = new SetFilterGain(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnTypePropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(Type.EditableState))) {

            // Type changes carry DualRaisedCosineShelfType values, so these args must be the
            // generic type with that enum.
            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<DualRaisedCosineShelfType>)e;

            OnTypeEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnTypeEditableStateChanging(DualRaisedCosineShelfType oldValue, DualRaisedCosineShelfType newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // The enum's underlying numeric value is sent as UInt32. Renumbering or reordering
            // DualRaisedCosineShelfType members changes what the device receives.
            var command = new SetFilterType(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, (UInt32)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnSlopeAPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(SlopeA.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnSlopeAEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnSlopeAEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // Slope for side A is narrowed from double to float like the other continuous
            // parameters.
            var command = new SetFilterSlope(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.A, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    private void OnSlopeBPropertyChanging(object? sender, System.ComponentModel.PropertyChangingEventArgs e)
    {
        if (e.PropertyName.Equals(nameof(SlopeB.EditableState))) {

            var args = (DalroVio.ComponentModel.PropertyChangingEventArgs<double>)e;

            OnSlopeBEditableStateChanging(args.OldValue, args.NewValue);
        }
    }

    private void OnSlopeBEditableStateChanging(double oldValue, double newValue)
    {
        var amplifier = this.ParentOrDefault<KDSPAmplifier>();

        if (amplifier is not null && CanInvokeSetCommand()) {

            // Side B slope mirrors side A; the two sides differ only in the
            // DualRaisedCosineShelfIdentifier passed.
            var command = new SetFilterSlope(((KDSPInputEqualizer)Layer.Equalizer).Channel._GetDSPIdentifier(), Id, DualRaisedCosineShelfIdentifier.B, (float)newValue);

            amplifier.InvokeCommand(command, m_InvokeDelay, RESET_DEADLINE);
        }
    }

    #endregion Refactor proporties
    #endregion Methods
}
