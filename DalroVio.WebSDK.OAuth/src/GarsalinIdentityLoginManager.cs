/*
 * Drives sign-in and sign-out against the identity service and keeps the session across runs. When
 * user interaction is not allowed, Login restores a session silently from an encrypted
 * refresh-token file and user-info file in the working directory; otherwise it runs the browser
 * login through GarsalinIdentityWebLogin. Both paths feed GarsalinIdentityTokenManager.Istance,
 * fetch the user info, apply the registered validation rules, and then rewrite the stored files.
 * Each outcome goes through a Rise method, which awaits the matching virtual hook before raising
 * the public event. While a user is logged in, renewed refresh tokens are written back to disk,
 * and Logout deletes the files and clears the tokens.
 */
using Newtonsoft.Json;
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.IO;
using DalroVio.PrivateSecurity;
using DalroVio.WebSDK.OAuth.Interfaces;
using DalroVio.WebSDK.OAuth.Models;
using DalroVio.WebSDK.OAuth.Responses;
using File = System.IO.File;
using Path = System.IO.Path;

namespace DalroVio.WebSDK.OAuth
{
    public class GarsalinIdentityLoginManager : ILoginManager
    {
        public event EventHandler LoginCanceled;
        public event EventHandler LoginFailed;
        public event EventHandler LoginStarted;
        public event EventHandler<UserInfo> LoginSucceeded;
        public event EventHandler LogoutFailed;
        public event EventHandler LogoutStarted;
        public event EventHandler LogoutSucceeded;
        public event EventHandler<UserMustAcceptPrivacyPolicyInfoEventArgs> MustAcceptPrivacyPolicy;
        /// <summary>
        /// Guards Login against re-entry; it is set before any await and cleared in Login's finally
        /// block.
        /// </summary>
        public bool IsLoggingIn
        {
            get;
            private set;
        }

        public UserInfo? LoggedUserInfo
        {
            get;
            private set;
        }

        private const string REFRESH_TOKEN_FILE_NAME = ".refreshtoken";
        private const string USER_INFO_FILE_NAME = ".userinfo";

        /// <summary>
        /// Shared by all instances for both stored files, so anything written with it must be read
        /// back with it.
        /// </summary>
        private static readonly SimplerAES m_encrypter;
        private readonly string m_clientId;
        /// <summary>
        /// Rules checked after each login that yields user info; a single failing rule turns the
        /// login into a failure.
        /// </summary>
        private readonly List<IUserValidationRule> m_requiredValidationsForLogin;
        private readonly string m_storedRefreshTokenPath;
        private readonly string m_storedUserInfoPath;
        private readonly int m_webLoginPort;

        static GarsalinIdentityLoginManager()
        {
            m_encrypter = new SimplerAES();
        }

        /// <summary>
        /// Only subclasses can create the manager. The client id is also pushed into the token
        /// manager, and subscribing here makes each instance persist renewed refresh tokens.
        /// </summary>
        protected GarsalinIdentityLoginManager(string clientId, string workingDirectory, int webLoginPort)
        {
            if (string.IsNullOrEmpty(clientId))
            {
                throw new ArgumentException("Client Id must be provided", nameof(clientId));
            }

            m_webLoginPort = webLoginPort;
            m_requiredValidationsForLogin = new();
            m_clientId = clientId;
            GarsalinIdentityTokenManager.Istance.ClientId = clientId;

            DalroVio.IO.Directory.Ensure(workingDirectory);

            m_storedUserInfoPath = Path.Combine(workingDirectory, USER_INFO_FILE_NAME);
            m_storedRefreshTokenPath = Path.Combine(workingDirectory, REFRESH_TOKEN_FILE_NAME);

            GarsalinIdentityTokenManager.Istance.RefreshTokenRenewed += TokenManager_RefreshTokenRenewed;
        }

        /// <summary>
        /// Persists renewed refresh tokens only while a user is logged in, so a renewal after a
        /// failed login or a logout does not recreate the file.
        /// </summary>
        private void TokenManager_RefreshTokenRenewed(object? sender, EventArgs e)
        {
            var updatedToken = GarsalinIdentityTokenManager.Istance.RefreshToken;

            if (LoggedUserInfo == null
                || string.IsNullOrEmpty(updatedToken))
            {
                return;
            }

            SetFileContentCrypt(m_storedRefreshTokenPath, updatedToken, true);
        }

        /// <summary>
        /// Returns null when the file is missing, has been changed outside SetFileContentCrypt, or
        /// cannot be decrypted.
        /// </summary>
        private UserInfo? getStoredUserInfo()
        {
            var content = GetFileContentDecrypted(m_storedUserInfoPath);
            if (content == null)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<UserInfo>(content);
        }

        /// <summary>
        /// Virtual so that subclasses can clear their own data as well; File.Delete does not throw
        /// when the file is absent.
        /// </summary>
        protected virtual void ClearAllData()
        {
            LoggedUserInfo = null;

            File.Delete(m_storedUserInfoPath);
            File.Delete(m_storedRefreshTokenPath);
        }

        /// <summary>
        /// Returns null when the file is missing, has been edited outside this class, or fails to
        /// decrypt; decryption errors are logged.
        /// </summary>
        protected string GetFileContentDecrypted(string file)
        {
            if (!File.Exists(file))
            {
                return null;
            }

            // SetFileContentCrypt makes both timestamps equal on every write, so any later write
            // moves the last-write time and the content is ignored.
            var creationTime = File.GetCreationTimeUtc(file);
            var lastWriteTime = File.GetLastWriteTimeUtc(file);
            if (creationTime != lastWriteTime)
            {
                return null;
            }

            var content = File.ReadAllText(file);
            try
            {
                return m_encrypter.Decrypt(content);
            }
            catch (Exception exc)
            {
                LogManager.WriteError(exc.GetLogMessage($"Invalid file: {file}"));
                return null;
            }
        }

        protected virtual Task OnLoginCanceled()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnLoginFailed()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnLoginStarted()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Looks up the published PrivacyPolicy agreements and raises MustAcceptPrivacyPolicy, with
        /// the user and the agreements, unless the user has accepted one of them. When nothing is
        /// published, nothing is required.
        /// </summary>
        protected virtual async Task OnLoginSucceeded(UserInfo userInfo)
        {
            var agreements = await GarsalinIdentityTokenManager.Istance.GetLicenseAgreements("PrivacyPolicy");
            if (agreements == null
                || agreements.Count == 0)
            {
                return;
            }

            var hashes = agreements.Select(p => p.Sha1).ToList();

            // Acceptance of any listed version is enough; for example, with published hashes A and
            // B and the user having accepted B, no prompt is raised.
            var userHasAlreadyAcceptedPrivacy = userInfo.Licenses.FirstOrDefault(l => hashes.Contains(l.Hash) && l.Accepted) != null;
            if (userHasAlreadyAcceptedPrivacy)
            {
                return;
            }

            MustAcceptPrivacyPolicy?.Invoke(this, new UserMustAcceptPrivacyPolicyInfoEventArgs(true, userInfo, agreements));
        }

        protected virtual Task OnLogoutFailed()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnLogoutStarted()
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnLogoutSucceeded()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Each Rise method updates IsLoggingIn where relevant, then awaits the subclass hook
        /// before raising the event, so the hook finishes before subscribers run.
        /// </summary>
        protected async Task RiseLoginCanceled()
        {
            IsLoggingIn = false;

            await OnLoginCanceled();
            LoginCanceled?.Invoke(this, EventArgs.Empty);
        }

        protected async Task RiseLoginFailed(IList<IUserValidationRule> failedValidations = null)
        {
            IsLoggingIn = false;

            await OnLoginFailed();
            // When validation rules failed, subscribers receive FailedUserValidationsEventArgs
            // carrying those rules; otherwise they receive EventArgs.Empty.
            LoginFailed?.Invoke(this, failedValidations != null ? new FailedUserValidationsEventArgs(failedValidations) : EventArgs.Empty);
        }

        protected async Task RiseLoginStarted()
        {
            IsLoggingIn = true;

            await OnLoginStarted();
            LoginStarted?.Invoke(this, EventArgs.Empty);
        }

        protected async Task RiseLoginSucceeded(UserInfo userInfo)
        {
            IsLoggingIn = false;

            await OnLoginSucceeded(userInfo);
            LoginSucceeded?.Invoke(this, userInfo);
        }

        protected async Task RiseLogoutFailed()
        {
            await OnLogoutFailed();
            LogoutFailed?.Invoke(this, EventArgs.Empty);
        }

        protected async Task RiseLogoutStarted()
        {
            await OnLogoutStarted();
            LogoutStarted?.Invoke(this, EventArgs.Empty);
        }

        protected async Task RiseLogoutSucceeded()
        {
            await OnLogoutSucceeded();
            LogoutSucceeded?.Invoke(this, EventArgs.Empty);
        }

        protected void SetFileContentCrypt(string path, string content, bool retry = true)
        {
            try
            {
                var encryptedContent = m_encrypter.Encrypt(content);

                // Deleting first makes the write create a new file, whose creation time is then
                // copied to the last-write time.
                File.Delete(path);
                File.WriteAllText(path, encryptedContent);
                var created = File.GetCreationTimeUtc(path);
                // Set same last write date time to see if user has modified the file
                File.SetLastWriteTimeUtc(path, created);
            }
            catch (Exception)
            {
                // A failure is retried once; the retry passes false, so a second failure is
                // swallowed silently.
                if (retry)
                {
                    SetFileContentCrypt(path, content, false);
                }
            }
        }

        /// <summary>
        /// On success, MustAcceptPrivacyPolicy is raised again with false and no user or
        /// agreements.
        /// </summary>
        public async Task<bool> AcceptLicense(string licenseType, string sha1)
        {
            var result = await GarsalinIdentityTokenManager.Istance.AcceptLicense(licenseType, sha1);

            if (result)
            {
                MustAcceptPrivacyPolicy?.Invoke(this, new UserMustAcceptPrivacyPolicyInfoEventArgs(false, null, null));
            }

            return result;
        }

        public void AddUserValidationRule(IUserValidationRule rule)
        {
            m_requiredValidationsForLogin.Add(rule);
        }

        public async Task Login(bool allowUserInteraction, CancellationToken cancellationToken)
        {
            // A second call made while one is in progress returns at once and raises no events.
            if (IsLoggingIn)
            {
                return;
            }

            try
            {
                IsLoggingIn = true;
                await RiseLoginStarted();

                var storedRefreshToken = GetFileContentDecrypted(m_storedRefreshTokenPath);
                LoggedUserInfo = getStoredUserInfo();

                // Silent restore needs both stored files and runs only when interaction is not
                // allowed. With interaction allowed, the browser login runs even if stored data
                // exists.
                if (storedRefreshToken != null
                    && LoggedUserInfo != null
                    && !allowUserInteraction)
                {
                    // This returns false only for an empty stored token or a clean rejection by
                    // the server; transient failures still count as valid.
                    var valid = await GarsalinIdentityTokenManager.Istance.UpdateRefreshToken(storedRefreshToken);
                    if (!valid)
                    {
                        ClearAllData();
                        await RiseLoginFailed();
                        return;
                    }

                    // If refreshing the user info fails, the stored copy is kept, so the login can
                    // still succeed.
                    try
                    {
                        var updatedUserInfo = await GarsalinIdentityTokenManager.Istance.GetUserInfo();
                        if (updatedUserInfo != null)
                        {
                            LoggedUserInfo = updatedUserInfo;
                        }
                    }
                    catch
                    {
                        // Keep the stored user info
                    }
                }
                else
                {
                    if (!allowUserInteraction)
                    {
                        await RiseLoginFailed();
                        return;
                    }

                    Login loginResult;
                    try
                    {
                        // The web login owns the local listener on m_webLoginPort and is disposed
                        // right afterward; its Login blocks this thread until the browser sign-in
                        // completes.
                        using var loginCounterpart = new GarsalinIdentityWebLogin(m_webLoginPort, m_clientId);
                        loginResult = loginCounterpart.Login(cancellationToken);
                    }
                    catch (TaskCanceledException)
                    {
                        // Cancellation ends in LoginCanceled rather than LoginFailed.
                        LoggedUserInfo = null;
                        await RiseLoginCanceled();
                        return;
                    }
                    catch(Exception ex)
                    {
                        ex.LogAsError("Error during login");
                        // Timeouts and other errors fall through as a null result and end as
                        // LoginFailed.
                        loginResult = null;
                    }

                    // UpdateToken rejects a response without an access token, or one that has an
                    // expiry but no refresh token.
                    if (loginResult != null && GarsalinIdentityTokenManager.Istance.UpdateToken(loginResult))
                    {
                        UserInfo? userInfo = null;
                        try
                        {
                            userInfo = await GarsalinIdentityTokenManager.Istance.GetUserInfo();
                        }
                        catch (Exception ex)
                        {
                            ex.LogAsError("Error getting user info");
                        }

                        // Null if the user-info call failed, which makes the login fail below even
                        // though the tokens were set.
                        LoggedUserInfo = userInfo;
                    }
                    else
                    {
                        LoggedUserInfo = null;
                    }
                }

                if (LoggedUserInfo == null)
                {
                    await RiseLoginFailed();
                    return;
                }

                // Every rule is evaluated, not only up to the first failure, so subscribers get
                // the full list.
                if (m_requiredValidationsForLogin.Count > 0)
                {
                    var failedValidations = m_requiredValidationsForLogin
                        .Where(rule => !rule.Validate(LoggedUserInfo))
                        .ToList();

                    if (failedValidations.Count > 0)
                    {
                        LoggedUserInfo = null;
                        // The tokens are dropped too, so the rejected user's token is no longer
                        // attached to requests.
                        GarsalinIdentityTokenManager.Istance.InvalidateTokens();

                        await RiseLoginFailed(failedValidations);
                        return;
                    }
                }

                // Both files are rewritten on every successful login, which also realigns their
                // timestamps; an empty string is stored when there is no refresh token.
                SetFileContentCrypt(m_storedRefreshTokenPath, GarsalinIdentityTokenManager.Istance.RefreshToken ?? string.Empty, true);
                SetFileContentCrypt(
                    m_storedUserInfoPath,
                    JsonConvert.SerializeObject(LoggedUserInfo),
                    true);

                await RiseLoginSucceeded(LoggedUserInfo);
            }
            finally
            {
                // Cleared here as well, so an exception in any step doesn't leave IsLoggingIn
                // stuck at true.
                IsLoggingIn = false;
            }
        }

        /// <summary>
        /// If deleting the files or clearing the tokens throws, the exception is logged rather than
        /// rethrown, and LogoutFailed is raised instead of LogoutSucceeded.
        /// </summary>
        public async Task Logout()
        {
            await RiseLogoutStarted();

            var logoutResult = true;

            try
            {
                // The files are deleted before the tokens are cleared, so if the deletion throws,
                // the tokens stay in place.
                ClearAllData();

                GarsalinIdentityTokenManager.Istance.InvalidateTokens();
            }
            catch (Exception exc)
            {
                LogManager.WriteError(exc.GetLogMessage("Exception on logout"));

                logoutResult = false;
            }

            if (logoutResult)
            {
                await RiseLogoutSucceeded();
            }
            else
            {
                await RiseLogoutFailed();
            }
        }
    }
}
