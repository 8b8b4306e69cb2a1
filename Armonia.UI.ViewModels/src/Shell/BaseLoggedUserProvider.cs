/*
 * Mirrors the login state of an OEM login manager, resolved from the IoC container, into bindable
 * properties for the UI. The constructor copies the manager's company roles into a thread-safe
 * collection that is exposed read-only, subscribes to the manager's events, and then computes the
 * initial busy and logging-in flags. Each login event handler updates the user data and
 * re-evaluates those flags through virtual Evaluate methods that subclasses can override. Every
 * property setter raises PropertyChanged only when the stored value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Armonia.UI.ViewModels.Configuration;
using Caliburn.Micro;
using DalroVio.BaseImplementations;
using DalroVio.Collections.ObjectModel;
using DalroVio.Collections.Threading;
using DalroVio.Extensions;
using DalroVio.MVVM;
using DalroVio.MVVM.Windows.Collections;
using DalroVio.MVVM.Windows.Extensions;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;
using DalroVio.WebSDK.OEM.Interfaces;
using DalroVio.WebSDK.OEM.Models;
using DalroVio.WebSDK.OEM.Models.CompaniesAggregations;

namespace Armonia.UI.ViewModels.Shell;

/// <summary>
/// Base view model used to contain information about the status of the user login, with Garsalin KaaS.
/// </summary>
public abstract class BaseLoggedUserProvider : PropertyChangedBase, ILoggedUserProvider
{
    #region Private Fields

    private readonly IOemLoginManager m_loginManager;
    /// <summary>
    /// Local copy of the manager's roles, rebuilt wholesale whenever companies are retrieved, so
    /// bindings see this collection rather than the manager's list.
    /// </summary>
    private readonly ThreadSafeObservableCollection<BusinessCompanyUserRole> m_companyUserRoles;

    private bool m_isBusy;
    private bool m_isLoggedIn;
    private bool m_isLoggingIn;
    private bool m_mustAcceptPrivacyPolicy;
    private LicenseAgreement m_privacyPolicy;
    private UserInfo m_user;

    #endregion Private Fields

    #region Public Properties

    /// <inheritdoc />
    public IReadOnlyObservableList<BusinessCompanyUserRole> CompanyUserRoles { get; }

    /// <inheritdoc />
    public BusinessCompanyUserRole CurrentWorkspace
    {
        get { return m_loginManager.CurrentWorkspace; }
        set { m_loginManager.SetCurrentWorkspace(value); }
    }

    /// <inheritdoc />
    public bool IsBusy
    {
        get { return m_isBusy; }
        private set
        {
            if (m_isBusy == value)
                return;

            m_isBusy = value;
            OnPropertyChanged();
        }
    }

    /// <inheritdoc />
    public bool IsLoggedIn
    {
        get { return m_isLoggedIn; }
        private set
        {
            if (m_isLoggedIn == value)
                return;

            m_isLoggedIn = value;
            OnPropertyChanged();
        }
    }

    /// <inheritdoc />
    public bool IsLoggingIn
    {
        get { return m_isLoggingIn; }
        private set
        {
            if (m_isLoggingIn == value)
                return;

            m_isLoggingIn = value;
            OnPropertyChanged();
        }
    }

    /// <inheritdoc />
    public bool MustAcceptPrivacyPolicy
    {
        get { return m_mustAcceptPrivacyPolicy; }
        private set
        {
            if (m_mustAcceptPrivacyPolicy == value)
                return;

            m_mustAcceptPrivacyPolicy = value;
            OnPropertyChanged();
        }
    }

    /// <inheritdoc />
    public LicenseAgreement PrivacyPolicy
    {
        get { return m_privacyPolicy; }
        private set
        {
            if (m_privacyPolicy == value)
                return;

            m_privacyPolicy = value;
            OnPropertyChanged();
        }
    }

    /// <inheritdoc />
    public UserInfo User
    {
        get { return m_user; }
        private set
        {
            // Compared by reference, so assigning a different UserInfo instance with equal
            // contents still raises a notification.
            if (ReferenceEquals(m_user, value))
                return;

            m_user = value;
            OnPropertyChanged();
        }
    }

    #endregion Public Properties

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseLoggedUserProvider"/> class.
    /// </summary>
    protected BaseLoggedUserProvider()
    {
        // Resolved eagerly, so IOemLoginManager must be registered in the container before any
        // subclass is constructed.
        m_loginManager = IoC.Get<IOemLoginManager>();
        m_companyUserRoles = new ThreadSafeObservableCollection<BusinessCompanyUserRole>(m_loginManager.CompanyUserRoles);
        CompanyUserRoles = m_companyUserRoles.AsReadOnlyBindable();

        // The two updates after subscribing sync the flags with a login that may already be in
        // progress when this provider is created.
        attachHandlers();
        UpdateIsBusy();
        UpdateIsLoggingIn();
    }

    #region Private Methods

    private void m_loginManager_CompaniesRetrieved(object sender, IReadOnlyList<OEMCompany> e)
    {
        // The rebuild runs on a background task, and the write token is held for both the clear
        // and the add, so readers taking the lock never see a half-filled list.
        Task.Factory.StartNew(() =>
        {
            using var token = m_companyUserRoles.Lock.CreateWriteToken();
            token.Acquire();

            // Notifications are switched off so the clear and the bulk add don't each notify bound
            // views; Refresh follows only after notifying is back on.
            m_companyUserRoles.IsNotifying = false;
            m_companyUserRoles.Clear();
            m_companyUserRoles.AddRange(m_loginManager.CompanyUserRoles);
            m_companyUserRoles.IsNotifying = true;

            m_companyUserRoles.Refresh();
        });
    }

    /// <summary>
    /// Cancel and failure are handled identically: user data is dropped and both flags are re-read
    /// from the manager.
    /// </summary>
    private void m_loginManager_LoginCanceled(object sender, EventArgs e)
    {
        clearData();
        UpdateIsBusy();
        UpdateIsLoggingIn();
    }

    private void m_loginManager_LoginFailed(object sender, EventArgs e)
    {
        clearData();
        UpdateIsBusy();
        UpdateIsLoggingIn();
    }

    private void m_loginManager_LoginStarted(object sender, EventArgs e)
    {
        UpdateIsBusy();
        UpdateIsLoggingIn();
    }

    private void m_loginManager_LoginSucceeded(object sender, UserInfo e)
    {
        // User is set before IsLoggedIn, so anything reacting to IsLoggedIn already sees the new
        // user.
        User = e;
        IsLoggedIn = true;
        UpdateIsBusy();
        UpdateIsLoggingIn();
    }

    private void m_loginManager_LogoutSucceeded(object sender, EventArgs e)
    {
        // Only the user data is cleared here; the busy and logging-in flags are left as they were.
        clearData();
    }

    private void m_loginManager_MustAcceptPrivacyPolicy(object sender, UserMustAcceptPrivacyPolicyInfoEventArgs e)
    {
        // The flag is always stored, but when no acceptance is needed the previously held
        // PrivacyPolicy is left unchanged.
        MustAcceptPrivacyPolicy = e.MustAccept;
        if (!e.MustAccept)
            return;

        // Matching is case-insensitive, so "EN" also matches; if no license has that language,
        // PrivacyPolicy becomes null.
        PrivacyPolicy = e.Licenses.FirstOrDefault(l => String.Equals(l.Language, "en", StringComparison.InvariantCultureIgnoreCase));

        // Showing the login box is deferred to the next UI cycle instead of being done inside the
        // event handler.
        Task.Factory.StartOnNextUiCycle(() =>
        {
            var window_manager = IoC.Get<IArmoniaWindowManager>();
            window_manager.ShowGarsalinLoginBox();
        });
    }

    private void m_loginManager_WorkspaceChanged(object sender, BusinessCompanyUserRole e)
    {
        // The manager owns the workspace; the setter only forwards to it, so the notification is
        // raised here when the manager reports the change.
        OnPropertyChanged(nameof(CurrentWorkspace));
    }

    private void attachHandlers()
    {
        m_loginManager.WorkspaceChanged += m_loginManager_WorkspaceChanged;

        m_loginManager.CompaniesRetrieved += m_loginManager_CompaniesRetrieved;
        m_loginManager.MustAcceptPrivacyPolicy += m_loginManager_MustAcceptPrivacyPolicy;
        m_loginManager.LoginStarted += m_loginManager_LoginStarted;
        m_loginManager.LoginCanceled += m_loginManager_LoginCanceled;
        m_loginManager.LoginFailed += m_loginManager_LoginFailed;
        m_loginManager.LoginSucceeded += m_loginManager_LoginSucceeded;
        m_loginManager.LogoutSucceeded += m_loginManager_LogoutSucceeded;
    }

    private void clearData()
    {
        IsLoggedIn = false;
        User = null;
    }

    #endregion Private Methods

    #region Protected Virtual Methods

    /// <summary>
    /// Executed whenever <see cref="IsBusy"/> value needs to be updated, runs on an UI safe thread.
    /// </summary>
    protected virtual bool EvaluateIsBusy()
    {
        // By default busy simply equals logging in; subclasses can override this to also count
        // other pending work.
        return m_loginManager.IsLoggingIn;
    }

    /// <summary>
    /// Executed whenever <see cref="IsLoggingIn"/> value needs to be updated, runs on an UI safe thread.
    /// </summary>
    protected virtual bool EvaluateIsLoggingIn()
    {
        return m_loginManager.IsLoggingIn;
    }

    #endregion Protected Virtual Methods

    #region Protected Methods

    /// <summary>
    /// Updates <see cref="IsBusy"/>.
    /// </summary>
    protected void UpdateIsBusy()
    {
        // The result goes through the IsBusy setter, so PropertyChanged is raised only when the
        // evaluated value differs from the current one.
        IsBusy = EvaluateIsBusy();
    }

    /// <summary>
    /// Updates <see cref="IsLoggingIn"/>.
    /// </summary>
    protected void UpdateIsLoggingIn()
    {
        IsLoggingIn = EvaluateIsLoggingIn();
    }

    #endregion Protected Methods
}
