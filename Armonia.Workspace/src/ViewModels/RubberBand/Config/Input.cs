/*
 * Switches an input-configuration panel between two child view models, channel settings and
 * amplifier settings, both created once in the constructor. Each Show method sets ActualViewModel,
 * turns off the flag for the view now shown and turns on the other one, then calls
 * ClearInClipboard. The channel flag is copied into the workspace's JoinedView. Disposing releases
 * both children.
 */
using Armonia.Workspace.States;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;

namespace Armonia.Workspace.ViewModels.RubberBand.Config;

public class Input : BaseMultipleViewsRubberBand
{
    #region Property Fields

    private readonly AmplifierSettings m_amplifierSettings;
    private readonly ChannelSettings   m_channelSettings;

    #endregion

    #region Constructor

    public Input(BaseWorkspaceState parent) : base(parent)
    {
        m_channelSettings   = new ChannelSettings(parent);
        m_amplifierSettings = new AmplifierSettings(parent);

        // CanShowChannelSettings already defaults to false, so its setter returns early here and
        // JoinedView is not written until OnActivate.
        ShowChannelSettings();
    }

    #endregion

    #region Implementation

    protected override bool IsWorkspaceStateSupported(BaseWorkspaceState state) => state is ConfigInput;

    #endregion

    #region IMultipleRubberBand

    private bool m_canShowAmplifierSettings;
    private bool m_canShowChannelSettings;

    public bool CanShowChannelSettings
    {
        get => m_canShowChannelSettings;
        private set
        {
            if (m_canShowChannelSettings == value)
                return;

            m_canShowChannelSettings = value;

            // JoinedView is true only while amplifier settings are shown, since the channel view
            // is then the one on offer.
            CurrentWorkspace.JoinedView = value;

            NotifyOfPropertyChange();
        }
    }

    public bool CanShowAmplifierSettings
    {
        get => m_canShowAmplifierSettings;
        private set
        {
            if (m_canShowAmplifierSettings == value)
                return;

            m_canShowAmplifierSettings = value;
            NotifyOfPropertyChange();
        }
    }

    #endregion


    public void ShowAmplifierSettings()
    {
        ActualViewModel     = m_amplifierSettings;

        CanShowChannelSettings  = true;
        CanShowAmplifierSettings = false;

        ClearInClipboard();
    }

    public void ShowChannelSettings()
    {
        ActualViewModel    = m_channelSettings;

        CanShowChannelSettings  = false;
        CanShowAmplifierSettings = true;

        ClearInClipboard();
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            m_amplifierSettings.Dispose();
            m_channelSettings.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <inheritdoc/>
    protected override void OnActivate()
    {
        base.OnActivate();
        // The setter writes JoinedView only when the flag changes, so activation reapplies the
        // current value.
        CurrentWorkspace.JoinedView = CanShowChannelSettings;
    }
}
