/*
 * Caches views per view-model instance and context, and ties how long each view model's entries
 * live to a chosen ViewCachingMode. InitializeWithViewModelBinder hooks Caliburn.Micro's
 * ViewModelBinder.Bind, so every bind passes through the replaceable Cache delegate. That delegate
 * stores the view and, on a view model's first entry, subscribes to its Deactivated event so the
 * entries can be flushed later. The Get, Set and Flush methods read and edit one two-level
 * dictionary, keyed first by view model and then by context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows
{
    public static class ViewCache
    {
        /// <summary>
        /// Forever is zero, so it is also what Mode reports before initialization.
        /// </summary>
        public enum ViewCachingMode
        {
            Forever = 0,
            UntilDeactivation = 1,
            UntilClose = 2,
            Never = 3
        }

        private static ViewCachingMode? m_Mode;

        /// <summary>
        /// Keyed by a per-instance id from GetKey, so a view model's own
        /// Equals/GetHashCode overrides do not affect lookup. The views are held strongly until
        /// flushed.
        /// </summary>
        private static readonly Dictionary<int, Dictionary<object, DependencyObject>> m_Cache = new Dictionary<int, Dictionary<object, DependencyObject>>();

        /// <summary>
        /// Used in place of a null context, because a Dictionary key cannot be null.
        /// </summary>
        private static readonly object DefaultContext = new object();

        public static ViewCachingMode Mode => m_Mode.GetValueOrDefault();

        public static Action<object, DependencyObject, object, ViewCachingMode> Cache = (viewModel, view, context, mode) =>
        {
            if (mode == ViewCachingMode.Never)
                return;

            // Checked before SetCachedView adds the entry, so only the first cached view of a view
            // model subscribes to Deactivated. After a flush removes the entry, the next bind
            // subscribes again.
            bool cacheExists = GetCachedViews(viewModel).Any();
            SetCachedView(viewModel, view, context);

            // Workaround: look if the cache already exists for that view-model. That means that (in a ContentControl scenario for example),
            //  the view has been replaced
            if (cacheExists)
                return;

            // Skip below is nothing should be unloaded
            if (mode == ViewCachingMode.Forever)
                return;

            var deactivable = viewModel as IDeactivate;
            if (deactivable == null)
            {
                LogManager.GetLog(typeof(ViewCache)).Warn("The view-model {0} does not support {1}, the caching is forced to {2} for the object", viewModel, typeof(IDeactivate), ViewCachingMode.Forever);
                return;
            }

            EventHandler<DeactivationEventArgs> deactivated = null;
            // In UntilDeactivation mode this flushes on any deactivation; otherwise it flushes
            // only when the view model is closed. Each flush removes every context for that view
            // model, and the handler then detaches itself so a later subscription is not doubled.
            deactivated = delegate(object sender, DeactivationEventArgs args)
            {
                if (Mode == ViewCachingMode.UntilDeactivation || args.WasClosed)
                {
                    if(sender != null)
                    {
                        FlushCachedViews(sender);
                        ((IDeactivate)sender).Deactivated -= deactivated;
                    }
                }
            };

            deactivable.Deactivated += deactivated;
        };

        #region --Get/Set/Flush

        public static DependencyObject GetCachedView(object viewModel, object context = null)
        {
            var contextsAndViews = m_Cache.GetValueOrDefault(GetKey(viewModel));
            return contextsAndViews?.GetValueOrDefault(context ?? DefaultContext);
        }

        public static IEnumerable<DependencyObject> GetCachedViews(object viewModel)
        {
            var contextsAndViews = m_Cache.GetValueOrDefault(GetKey(viewModel));
            if (contextsAndViews == null)
                yield break;

            foreach (DependencyObject dependencyObject in contextsAndViews.Values)
                yield return dependencyObject;
        }

        private static readonly ConditionalWeakTable<object, object> m_Keys = new ConditionalWeakTable<object, object>();
        private static int m_NextKey;

        /// <summary>
        /// The ConditionalWeakTable gives each live instance a number from an incrementing counter
        /// the first time it is seen. The first view model gets 1, the second gets 2, and the same
        /// instance always gets the same number; null maps to 0.
        /// </summary>
        private static int GetKey(object viewModel)
        {
            if (viewModel == null)
                return 0;
            return (int)m_Keys.GetValue(viewModel, _ => ++m_NextKey);
        }

        public static void SetCachedView(object viewModel, DependencyObject view, object context = null)
        {
            int key = GetKey(viewModel);
            Dictionary<object, DependencyObject> contextsAndViews;
            if (!m_Cache.TryGetValue(key, out contextsAndViews))
                m_Cache[key] = contextsAndViews = new Dictionary<object, DependencyObject>();
            contextsAndViews[context ?? DefaultContext] = view;
        }

        /// <summary>
        /// Removes the outer entry when its last context goes. GetCachedViews then returns nothing,
        /// and Cache treats the next bind as a first entry.
        /// </summary>
        public static void FlushCachedView(object viewModel, object context = null)
        {
            int key = GetKey(viewModel);
            Dictionary<object, DependencyObject> contextsAndViews;
            if (!m_Cache.TryGetValue(key, out contextsAndViews))
                return;
            context = context ?? DefaultContext;
            contextsAndViews.Remove(context);
            if (contextsAndViews.Count == 0)
                m_Cache.Remove(key);
        }

        public static void FlushCachedViews(object viewModel)
        {
            int key = GetKey(viewModel);
            m_Cache.Remove(key);
        }

        #endregion --Get/Set/Flush
        
        /// <summary>
        /// Can run only once; a second call throws. The mode is captured in the Bind handler, while
        /// the Deactivated handler reads Mode.
        /// </summary>
        public static void InitializeWithViewModelBinder(ViewCachingMode mode)
        {
            if (m_Mode.HasValue)
                throw new InvalidOperationException("Caching already initialized");
            m_Mode = mode;

            ViewModelBinder.Bind += (viewModel, view, context) => Cache(viewModel, view, context, mode);
        }
    }
}
