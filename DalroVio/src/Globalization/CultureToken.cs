namespace DalroVio.Globalization
{
    using System;
    using System.Globalization;
    using System.Threading;
    /// <summary>
    /// Sets a culture on the current thread between Acquire and Dispose, then restores the earlier
    /// one. Because this is a struct, the acquired state lives in the value itself. Acquire and
    /// Dispose must be called on the same variable, not on a copy.
    /// </summary>
    public struct CultureToken : IDisposable
    {
        #region Fields
        private readonly CultureInfo m_NewCulture;
        private readonly CultureInfo m_NewUICulture;
        /// <summary>
        /// Used to check that Acquire and Dispose run on the thread that created the token.
        /// </summary>
        private readonly int m_ThreadHashCode;

        private bool m_IsAcquired;
        private CultureInfo m_OldCulture;
        private CultureInfo m_OldUICulture; 
        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CultureToken"/> structure.
        /// </summary>
        /// <param name="culture">The new <see cref="CultureInfo"/> class instance of this thread.</param>
        public CultureToken(CultureInfo culture)
            : this(culture, culture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CultureToken"/> structure.
        /// </summary>
        /// <param name="culture">The culture to set to this token.</param>
        /// <param name="uiCultureToo">Determines whether sets the current UI culture, 
        /// in addition to the culture setting, using the same setting.</param>
        public CultureToken(CultureInfo culture, bool uiCultureToo)
            : this(culture, uiCultureToo ? culture : null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CultureToken"/> structure.
        /// </summary>
        /// <param name="culture">The culture to set to this token.</param>
        /// <param name="uiCulture">The UI culture to set to this token.</param>
        public CultureToken(CultureInfo culture, CultureInfo uiCulture)
        {
            // Only culture is required. A null uiCulture means the UI culture is left alone.
            if (culture == null)
                throw new ArgumentNullException(nameof(culture));

            this.m_OldCulture = null;
            this.m_OldUICulture = null;

            this.m_NewCulture = culture;
            this.m_NewUICulture = uiCulture;

            // The creating thread is recorded here. Acquire and Dispose on any other thread throw.
            this.m_ThreadHashCode = Thread.CurrentThread.GetHashCode();
            this.m_IsAcquired = false;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Frees all external resources.
        /// </summary>
        public void Dispose()
        {
            Thread thread = Thread.CurrentThread;
            if (thread != null)
            {
                // The check runs before anything is restored. This stops one thread's saved
                // culture from being written onto another thread.
                if (thread.GetHashCode() != this.m_ThreadHashCode)
                    throw new InvalidOperationException("The token has to be disposed on the thread where it was created!");

                // Disposing a token that was never acquired changes nothing on the thread.
                if (this.m_IsAcquired)
                {
                    CultureInfo value = this.m_OldCulture;
                    if (value != null)
                    {
                        thread.CurrentCulture = value;
                    }

                    value = this.m_OldUICulture;
                    // This stays null when no UI culture was set, so in that case the UI culture
                    // is not touched.
                    if (value != null)
                    {
                        thread.CurrentUICulture = value;
                    }
                }

                // The saved cultures are cleared so a second Dispose has nothing to restore.
                this.m_OldCulture = null;
                this.m_OldUICulture = null;
            }
        }

        /// <summary>
        /// Acquires this culture setting to the current thread.
        /// </summary>
        public void Acquire()
        {
            if (Thread.CurrentThread.GetHashCode() != this.m_ThreadHashCode)
                throw new InvalidOperationException("The token can be acquired only on the same thread where it was created!");

            // A second Acquire would overwrite the saved culture with the token's own culture.
            // Disposing would then not bring back the original.
            if (this.m_IsAcquired)
                throw new InvalidOperationException("The thread has already been acquired!");

            // The current culture must be captured before it is replaced, or there would be
            // nothing to restore.
            this.m_OldCulture = CultureInfo.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = this.m_NewCulture;

            // The UI culture is saved and replaced only when one was given. This keeps the old UI
            // culture null, so Dispose skips it.
            if (this.m_NewUICulture != null)
            {
                this.m_OldUICulture = CultureInfo.CurrentUICulture;
                Thread.CurrentThread.CurrentUICulture = this.m_NewUICulture;
            }

            // Set last, so a failure partway through leaves the token not acquired.
            this.m_IsAcquired = true;
        } 
        #endregion
    }
}
