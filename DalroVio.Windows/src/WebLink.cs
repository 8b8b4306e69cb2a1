using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DalroVio.Windows
{
    /// <summary>
    /// A web address shown in a view, which the user can open in the default browser.
    /// </summary>
    public class WebLink : INotifyPropertyChanged
    {
        private string m_Url;

        public event PropertyChangedEventHandler PropertyChanged;

        public WebLink(string url)
        {
            m_Url = url;
        }

        /// <summary>
        /// Gets or sets the address; a change is notified so a bound view follows it.
        /// </summary>
        public string Url
        {
            get { return m_Url; }
            set
            {
                if (m_Url == value)
                    return;

                m_Url = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Url)));
            }
        }

        /// <summary>
        /// Opens <paramref name="url"/> with the program the system associates with it; false when
        /// the address is empty or nothing could open it.
        /// </summary>
        public static bool TryOpenLink(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return false;

            try
            {
                using (Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }))
                {
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override string ToString()
        {
            return m_Url;
        }
    }
}
