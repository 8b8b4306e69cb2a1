/*
 * Adds three attached flags that take over the starting and pausing of a XamlAnimatedGif
 * animation. Turning on UseManualStartStop or StartOnlyWhenVisible turns off the library's
 * AutoStart and subscribes loaded handlers. StartOnlyWhenVisible also watches IsVisible. The two
 * flags share one set of loaded and error handlers: whichever flag turns on first adds them, and
 * they are removed only once both flags are off, so they are never subscribed twice. Every trigger
 * (element loaded, animation loaded, visibility change or RunAnimation change) ends in
 * tryUpdateAnimationStatus, which re-reads all three flags and either plays or pauses the
 * animator.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DalroVio.MVVM.Windows.Extensions;
using XamlAnimatedGif;
using Task = System.Threading.Tasks.Task;

namespace DalroVio.Controls.Animations
{
    public static class AnimationBehaviorExt
    {
        /// <summary>
        /// When true, playback follows RunAnimation instead of starting by itself.
        /// </summary>
        public static readonly DependencyProperty UseManualStartStopProperty =
        DependencyProperty.RegisterAttached("UseManualStartStop", typeof(bool), typeof(AnimationBehaviorExt),
            new PropertyMetadata(false, onUseManualStartStopChanged));

        /// <summary>
        /// Only read while UseManualStartStop is true: true plays and false pauses.
        /// </summary>
        public static readonly DependencyProperty RunAnimationProperty =
        DependencyProperty.RegisterAttached("RunAnimation", typeof(bool), typeof(AnimationBehaviorExt),
            new PropertyMetadata(false, onRunAnimationChanged));

        /// <summary>
        /// When true, the animation is paused while the element is not visible.
        /// </summary>
        public static readonly DependencyProperty StartOnlyWhenVisibleProperty =
          DependencyProperty.RegisterAttached("StartOnlyWhenVisible", typeof(bool), typeof(AnimationBehaviorExt),
              new PropertyMetadata(false, onStartOnlyWhenVisibleChanged));

        /// <summary>
        /// A shared descriptor used to watch IsVisible on an element that is not a UIElement. A
        /// UIElement is watched through its own IsVisibleChanged event, so no static reference
        /// keeps it alive.
        /// </summary>
        private static readonly DependencyPropertyDescriptor m_isVisibleDescriptor =
            DependencyPropertyDescriptor.FromProperty(UIElement.IsVisibleProperty, typeof(UIElement));

        static AnimationBehaviorExt()
        {
        }

        /// <summary>
        /// XamlAnimatedGif raises this once an animation has loaded. The animator may have been
        /// null at earlier checks, so the status is evaluated again here.
        /// </summary>
        private static void OnAnimationLoaded(object sender, RoutedEventArgs e)
        {
            tryUpdateAnimationStatus((DependencyObject)sender);
        }

        private static void onIsVisibleChanged(object sender, EventArgs e)
        {
            tryUpdateAnimationStatus((DependencyObject)sender);
        }

        /// <summary>
        /// Adapts the IsVisibleChanged signature of UIElement to the shared visibility handler.
        /// </summary>
        private static void onElementIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            onIsVisibleChanged(sender, EventArgs.Empty);
        }

        private static void onRunAnimationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            tryUpdateAnimationStatus(d);
        }

        private static void onStartOnlyWhenVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Skipped when manual mode is already on, since that flag has attached the same
                // handlers.
                if (!GetUseManualStartStop(d))
                {
                    XamlAnimatedGif.AnimationBehavior.AddLoadedHandler(d, OnAnimationLoaded);
                    XamlAnimatedGif.AnimationBehavior.AddErrorHandler(d, OnAnimationError);

                    if (d is FrameworkElement frameworkElement)
                    {
                        frameworkElement.Loaded += Framework_Loaded;
                    }
                }

                // A UIElement is watched through its own event, and any other object falls back to
                // the shared descriptor.
                if (d is UIElement visibleElement)
                {
                    visibleElement.IsVisibleChanged += onElementIsVisibleChanged;
                }
                else
                {
                    m_isVisibleDescriptor.AddValueChanged(d, onIsVisibleChanged);
                }
                // AutoStart is off so that playing begins only when tryUpdateAnimationStatus
                // decides it should.
                XamlAnimatedGif.AnimationBehavior.SetAutoStart(d, false);

                tryUpdateAnimationStatus(d);
            }
            else
            {
                if (d is UIElement visibleElement)
                {
                    visibleElement.IsVisibleChanged -= onElementIsVisibleChanged;
                }
                else
                {
                    m_isVisibleDescriptor.RemoveValueChanged(d, onIsVisibleChanged);
                }

                // Manual mode still relies on the loaded handlers, so they stay attached.
                if (GetUseManualStartStop(d))
                {
                    return;
                }

                XamlAnimatedGif.AnimationBehavior.RemoveLoadedHandler(d, OnAnimationLoaded);
                XamlAnimatedGif.AnimationBehavior.RemoveErrorHandler(d, OnAnimationError);

                if (d is FrameworkElement frameworkElement)
                {
                    frameworkElement.Loaded -= Framework_Loaded;
                }
            }
        }

        private static void onUseManualStartStopChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Skipped when StartOnlyWhenVisible has already attached the same handlers.
                if (!GetStartOnlyWhenVisible(d))
                {
                    XamlAnimatedGif.AnimationBehavior.AddLoadedHandler(d, OnAnimationLoaded);
                    XamlAnimatedGif.AnimationBehavior.AddErrorHandler(d, OnAnimationError);

                    if (d is FrameworkElement frameworkElement)
                    {
                        frameworkElement.Loaded += Framework_Loaded;
                    }
                }

                XamlAnimatedGif.AnimationBehavior.SetAutoStart(d, false);
                tryUpdateAnimationStatus(d);
            }
            else if (!GetStartOnlyWhenVisible(d))
            {
                // The handlers are dropped only when StartOnlyWhenVisible no longer needs them.
                XamlAnimatedGif.AnimationBehavior.RemoveLoadedHandler(d, OnAnimationLoaded);
                XamlAnimatedGif.AnimationBehavior.RemoveErrorHandler(d, OnAnimationError);

                if (d is FrameworkElement frameworkElement)
                {
                    frameworkElement.Loaded -= Framework_Loaded;
                }
            }
        }

        private static void OnAnimationError(DependencyObject d, AnimationErrorEventArgs e)
        {
        }

        /// <summary>
        /// Needed because the status check returns early while the element is not yet loaded.
        /// </summary>
        private static void Framework_Loaded(object sender, RoutedEventArgs e)
        {
            tryUpdateAnimationStatus((DependencyObject)sender);
        }

        /// <summary>
        /// The decision is made inside the callback passed to StartOnNextUiCycleRecursive rather
        /// than at the call, so the flags and visibility are read as they stand when it runs.
        /// </summary>
        private static void tryUpdateAnimationStatus(DependencyObject d)
        {
            Task.Factory.StartOnNextUiCycleRecursive(() =>
            {
                // The element is not yet loaded, so nothing happens now and Framework_Loaded calls
                // again later.
                if (d is FrameworkElement { IsLoaded: false }) return;

                var animator = XamlAnimatedGif.AnimationBehavior.GetAnimator(d);
                // There is no animator yet, so nothing happens now and OnAnimationLoaded calls
                // again later.
                if (animator is null) return;

                var animation = GetUseManualStartStop(d);
                var visibility = GetStartOnlyWhenVisible(d);

                // With neither flag on, playback is left to the library.
                if (!animation && !visibility)
                {
                    return;
                }

                // Manual mode is checked first: with RunAnimation false the animation pauses even
                // when the element is visible.
                if (animation && !GetRunAnimation(d))
                {
                    animator.Pause();
                    return;
                }

                // Example: with manual mode on, RunAnimation true, StartOnlyWhenVisible on and the
                // element hidden, the animator pauses here, and it plays once IsVisible turns
                // true.
                if (visibility && !((UIElement)d).IsVisible)
                {
                    animator.Pause();
                    return;
                }

                // Reached only when every active flag allows playing.
                animator.Play();
            }, 100);
        }

        public static bool GetRunAnimation(DependencyObject element)
        {
            return (bool)element.GetValue(RunAnimationProperty);
        }

        public static bool GetStartOnlyWhenVisible(DependencyObject element)
        {
            return (bool)element.GetValue(StartOnlyWhenVisibleProperty);
        }

        public static bool GetUseManualStartStop(DependencyObject element)
        {
            return (bool)element.GetValue(UseManualStartStopProperty);
        }

        public static void SetRunAnimation(DependencyObject element, bool value)
        {
            element.SetValue(RunAnimationProperty, value);
        }

        public static void SetStartOnlyWhenVisible(DependencyObject element, bool value)
        {
            element.SetValue(StartOnlyWhenVisibleProperty, value);
        }

        public static void SetUseManualStartStop(DependencyObject element, bool value)
        {
            element.SetValue(UseManualStartStopProperty, value);
        }
    }
}
