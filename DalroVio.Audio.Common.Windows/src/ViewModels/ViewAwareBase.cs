using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.BaseImplementations;

namespace DalroVio.Audio.Common.Windows.ViewModels
{
    /// <summary>
    /// Disposable, property-changed base of the view models that keeps the views attached to it,
    /// one per context, so Caliburn can hand a view model its view back.
    /// </summary>
    public abstract class ViewAwareBase : DisposablePropertyChangedBase, IViewAware
    {
        #region Fields

        private static readonly object DefaultContext = new object();

        private readonly Dictionary<object, object> m_views = new Dictionary<object, object>();

        #endregion

        #region IViewAware

        public event EventHandler<ViewAttachedEventArgs> ViewAttached;

        public virtual void AttachView(object view, object context = null)
        {
            m_views[context ?? DefaultContext] = view;
            ViewAttached?.Invoke(this, new ViewAttachedEventArgs { View = view, Context = context });
        }

        public virtual object GetView(object context = null)
        {
            m_views.TryGetValue(context ?? DefaultContext, out var view);
            return view;
        }

        #endregion
    }
}
