/*
 * Holds an OAuth access token and refresh token, and keeps the access token fresh with a one-shot
 * timer. UpdateToken seeds both tokens from a login response. Every renewal path (the timer,
 * RenewNow and UpdateRefreshToken) goes through renewToken, which a semaphore serializes and which
 * calls the subclass's RenewToken. A successful renewal stores the new tokens and rearms the timer
 * two minutes before expiry, while a transient failure rearms it with a doubling back-off. A clean
 * rejection makes the timer path clear both tokens, and RefreshTokenRenewed fires when a renewal
 * brings back a different refresh token.
 */
using DalroVio.Extensions;
using DalroVio.WebSDK.OAuth.Responses;

namespace DalroVio.WebSDK.OAuth
{
    public abstract class BaseOAuthTokenManager
    {
        /// <summary>
        /// Marker stored in Token when renewal keeps failing after the current token has already
        /// expired, so Token is non-empty but no longer the old value.
        /// </summary>
        private const string OFFLINE_TOKEN = "--OFFLINE--";
        /// <summary>
        /// Back-off bounds for failed renewals: the first retry waits 30 s, and later ones double
        /// to 60 s and then stay capped at 120 s.
        /// </summary>
        private const int RENEW_RETRY_MAX_SEC = 2 * 60;
        private const int RENEW_RETRY_MIN_SEC = 30;
        /// <summary>
        /// Renewal is scheduled this many seconds before expiry; for example, expires_in 3600 arms
        /// the timer for 3480 s.
        /// </summary>
        private const int TOKEN_RENEW_THRESHOLD = 2 * 60; // 2 minutes
        /// <summary>
        /// Allows only one renewal at a time, so timer-triggered and caller-triggered renewals
        /// don't both send the same refresh token.
        /// </summary>
        private readonly SemaphoreSlim m_renewSemaphore;
        /// <summary>
        /// One-shot timer (AutoReset false): it fires again only after scheduleRenew arms it anew.
        /// </summary>
        private readonly System.Timers.Timer m_renewTokenTimer;
        /// <summary>
        /// Current back-off in seconds; 0 means there has been no failure since the last success or
        /// reset.
        /// </summary>
        private int m_renewRetryDelay;

        /// <summary>
        /// Absolute UTC expiry of Token: DateTime.MaxValue for a token without expiry, and default
        /// after invalidation.
        /// </summary>
        private DateTime m_tokenExpirationUtc;

        protected BaseOAuthTokenManager()
        {
            m_renewSemaphore = new SemaphoreSlim(1, 1);

            m_renewTokenTimer = new System.Timers.Timer() { AutoReset = false };
            m_renewTokenTimer.Elapsed += m_renewTokenTimer_Elapsed;
        }

        public event EventHandler RefreshTokenRenewed;

        public string RefreshToken
        {
            get;
            private set;
        }

        public string Token
        {
            get;
            private set;
        }

        /// <summary>
        /// This is an async void handler that nothing awaits, so exceptions are caught here. A
        /// false result (no refresh token, or a clean rejection by the server) clears all tokens,
        /// whereas an exception schedules a back-off retry instead.
        /// </summary>
        private async void m_renewTokenTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                if (!await renewToken())
                {
                    InvalidateTokens();
                }
            }
            catch (Exception exc)
            {
                exc.LogAsError();

                scheduleRetry();
            }
        }

        /// <summary>
        /// Returns true when a usable token exists or a retry is pending, and false only when the
        /// refresh token is missing or the server rejected it cleanly.
        /// </summary>
        private async Task<bool> renewToken()
        {
            // Captured before waiting, so that if another call renewed the token while this one
            // waited on the semaphore, the work is not repeated.
            var knownToken = Token;

            await m_renewSemaphore.WaitAsync();

            try
            {
                // A changed, non-empty Token means a concurrent renewal already succeeded; an
                // invalidation to null does not count.
                if (Token != knownToken
                    && !string.IsNullOrEmpty(Token))
                {
                    return true;
                }

                var refreshToken = RefreshToken;
                if (string.IsNullOrEmpty(refreshToken))
                {
                    return false;
                }

                // The tuple is read as (login, errors, canContinue), and a non-null login means
                // success.
                var (loginInfo, errors, canContinue) = await RenewToken(refreshToken);

                if (loginInfo != null)
                {
                    m_renewRetryDelay = 0;

                    Token = loginInfo.access_token;

                    updateRefreshToken(loginInfo.refresh_token);
                    updateTokenExpiration(loginInfo.expires_in);

                    return true;
                }

                // canContinue set with no errors is taken as a clean rejection of the refresh
                // token.
                if (canContinue && !errors)
                {
                    return false;
                }

                // Any other failure is treated as transient: the current token stays in use until
                // it expires, after which it is swapped for the offline marker.
                if (m_tokenExpirationUtc <= DateTime.UtcNow)
                {
                    Token = OFFLINE_TOKEN;
                }

                scheduleRetry();

                // Returning true means the timer handler keeps the tokens and waits for the
                // scheduled retry.
                return true;
            }
            finally
            {
                m_renewSemaphore.Release();
            }
        }

        private void scheduleRenew(int seconds)
        {
            m_renewTokenTimer.Stop();

            // Stopping first discards any pending countdown. Intervals under 10 s are raised to 10
            // s, so expires_in 100 (100 − 120 = −20) still renews after 10 s.
            m_renewTokenTimer.Interval = 1000 * Math.Max(seconds, 10);
            m_renewTokenTimer.Start();
        }

        private void scheduleRetry()
        {
            // Delays run 30, 60, 120, 120 and so on; a successful renewal, UpdateToken or
            // InvalidateTokens sets it back to 0.
            m_renewRetryDelay = m_renewRetryDelay <= 0
                ? RENEW_RETRY_MIN_SEC
                : Math.Min(m_renewRetryDelay * 2, RENEW_RETRY_MAX_SEC);

            scheduleRenew(m_renewRetryDelay);
        }

        private void updateRefreshToken(string newRefreshToken)
        {
            // Blank or unchanged refresh tokens are ignored, so the event fires only on a real
            // change.
            if (string.IsNullOrWhiteSpace(newRefreshToken)
                || newRefreshToken == RefreshToken)
            {
                return;
            }

            RefreshToken = newRefreshToken;

            RefreshTokenRenewed?.Invoke(this, EventArgs.Empty);
        }

        private void updateTokenExpiration(int newExpiration)
        {
            // A non-positive expires_in is treated as a token that never expires, so no renewal is
            // scheduled.
            if (newExpiration <= 0)
            {
                m_tokenExpirationUtc = DateTime.MaxValue;

                m_renewTokenTimer.Stop();
                return;
            }

            m_tokenExpirationUtc = DateTime.UtcNow.AddSeconds(newExpiration);

            scheduleRenew(newExpiration - TOKEN_RENEW_THRESHOLD);
        }

        /// <summary>
        /// Clears both tokens, the back-off and the expiry, and stops the timer so no further
        /// renewal is scheduled.
        /// </summary>
        public void InvalidateTokens()
        {
            Token = null;
            RefreshToken = null;
            m_renewRetryDelay = 0;

            m_tokenExpirationUtc = default;

            m_renewTokenTimer.Stop();
        }

        public async Task<bool> RenewNow()
        {
            var result = await renewToken();

            return result;
        }

        public async Task<bool> UpdateRefreshToken(string newRefreshToken)
        {
            // The given token replaces the current one before renewing; a null or empty value
            // makes the result false.
            RefreshToken = newRefreshToken;

            return await renewToken();
        }

        public bool UpdateToken(Login loginInfo)
        {
            if (string.IsNullOrWhiteSpace(loginInfo.access_token))
            {
                return false;
            }
            // A token that expires must come with a refresh token, or it could not be renewed; a
            // non-expiring token may lack one.
            if (loginInfo.expires_in > 0
                && string.IsNullOrWhiteSpace(loginInfo.refresh_token))
            {
                return false;
            }

            m_renewRetryDelay = 0;

            Token = loginInfo.access_token;
            RefreshToken = loginInfo.refresh_token;

            updateTokenExpiration(loginInfo.expires_in);

            return true;
        }

        /// <summary>
        /// Subclasses return (login, errors, canContinue) as consumed by renewToken; a null login
        /// with canContinue true and errors false counts as a clean rejection.
        /// </summary>
        protected abstract Task<(Login, bool, bool)> RenewToken(string refreshToken);
    }
}
