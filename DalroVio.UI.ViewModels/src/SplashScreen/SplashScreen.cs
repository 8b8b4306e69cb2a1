using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows;
using DalroVio.UI.SplashScreen;
namespace DalroVio.UI.ViewModels.SplashScreen;

public class SplashScreen : LocalizableScreen, ISplashScreen
{
    public string Copyright
    {
        get => m_Copyright;
        // The property setter discards the bool from SetCopyright, so call the method directly
        // when the outcome matters; the other properties below behave the same way.
        set => SetCopyright(value);
    }
    private string m_ApplicationDescription;
    private string m_ApplicationState;
    private string m_ApplicationRevision;
    private string m_ApplicationVersion;
    private string m_Copyright;
    private string m_Disclaimer;
    private string m_PrimaryMessage;
    private string m_SecondaryMessage;

    public string Disclaimer
    {
        get => m_Disclaimer;
        set => SetDisclaimer(value);
    }

    public string SecondaryMessage
    {
        get => m_SecondaryMessage;
        set => SetSecondaryMessage(value);
    }

    public string PrimaryMessage
    {
        get => m_PrimaryMessage;
        set => SetPrimaryMessage(value);
    }
    /// <summary>
    /// Assigned only in the constructor, so no change notification is needed.
    /// </summary>
    public string ApplicationName { get; private set; }
    public string ApplicationVersion
    {
        get => m_ApplicationVersion;
        set => SetApplicationVersion(value);
    }

    public string ApplicationRevision
    {
        get => m_ApplicationRevision;
        set => SetApplicationRevision(value);
    }

    public string ApplicationDescription
    {
        get => m_ApplicationDescription;
        set => SetApplicationDescription(value);
    }

    public string ApplicationState
    {
        get => m_ApplicationState;
        set => SetApplicationState(value);
    }

    public string CompanyName { get; private set; }

    public SplashScreen(IHostApplication host)
    {
        // host and its Info are dereferenced without checks.
        ApplicationName = host.Info.Name;
        CompanyName = host.Info.CompanyName;
    }

    public bool SetCopyright(string value)
    {
        // string.Equals compares ordinally and treats two nulls as equal. Setting null on an unset
        // field returns false, while replacing "a" with "A" counts as a change.
        if (!string.Equals(m_Copyright, value))
        {
            m_Copyright = value;
            NotifyOfPropertyChange(() => Copyright);
            return true;
        }
        return false;
    }

    public bool SetDisclaimer(string value)
    {
        if (!string.Equals(m_Disclaimer, value))
        {
            m_Disclaimer = value;
            NotifyOfPropertyChange(() => Disclaimer);
            return true;
        }
        return false;
    }

    public bool SetSecondaryMessage(string value)
    {
        if (!string.Equals(m_SecondaryMessage, value))
        {
            m_SecondaryMessage = value;
            NotifyOfPropertyChange(() => SecondaryMessage);
            return true;
        }
        return false;
    }

    public bool SetPrimaryMessage(string value)
    {
        if (!string.Equals(m_PrimaryMessage, value))
        {
            m_PrimaryMessage = value;
            NotifyOfPropertyChange(() => PrimaryMessage);
            return true;
        }
        return false;
    }

    public bool SetApplicationVersion(string value)
    {
        if (!string.Equals(m_ApplicationVersion, value))
        {
            m_ApplicationVersion = value;
            NotifyOfPropertyChange(() => ApplicationVersion);
            return true;
        }
        return false;
    }

    public bool SetApplicationRevision(string value)
    {
        if (!string.Equals(m_ApplicationRevision, value))
        {
            m_ApplicationRevision = value;
            NotifyOfPropertyChange(() => ApplicationRevision);
            return true;
        }
        return false;
    }
    public bool SetApplicationDescription(string value)
    {
        if (!string.Equals(m_ApplicationDescription, value))
        {
            m_ApplicationDescription = value;
            NotifyOfPropertyChange(() => ApplicationDescription);
            return true;
        }
        return false;
    }

    public bool SetApplicationState(string value)
    {
        // The == operator on strings compares values just as string.Equals does above, so this
        // method follows the same rule through an early return.
        if (m_ApplicationState == value)
            return false;

        m_ApplicationState = value;
        NotifyOfPropertyChange(() => ApplicationState);
        return true;
    }
}
