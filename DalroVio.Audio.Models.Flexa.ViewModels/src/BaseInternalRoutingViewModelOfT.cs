#region Using Directives

using Caliburn.Micro;

using DalroVio.MVVM.Interfaces;

#endregion Using Directives

namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// An internal-routing screen on the preset library of type <typeparamref name="TLibrary"/>:
    /// the library's table (taken from the composition container) is the one the screen shows.
    /// </summary>
    public abstract class BaseInternalRoutingViewModel<TLibrary> : BaseInternalRoutingViewModel
        where TLibrary : IProvideStatusLibrary
    {
        protected BaseInternalRoutingViewModel()
            : base(IoC.Get<TLibrary>().StatusLibrary)
        {
        }

        public override void OpenSpeakersLibrary()
        {
            IoC.Get<TLibrary>().OpenLibrary();
        }

        /// <summary>
        /// Reads the library's folders again; IsRefreshingLibarary is set while it runs.
        /// </summary>
        public override void RefreshLibrary()
        {
            IsRefreshingLibarary = true;
            try
            {
                IoC.Get<TLibrary>().RefreshLibrary();
            }
            finally
            {
                IsRefreshingLibarary = false;
            }
        }
    }
}
