/*
 * Animates a Brush-typed property by blending two brushes. At each tick it returns a VisualBrush
 * of a 1×1 border painted with the start brush, covered by a child border painted with the end
 * brush whose opacity equals the clock's progress. When From or To is set, it overrides the origin
 * or destination value that the animation system supplies.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace DalroVio.Controls.Animations
{
    public class BrushAnimation : AnimationTimeline
    {
        #region Public Properties

        public override Type TargetPropertyType => typeof(Brush);

        public Brush From
        {
            get
            {
                return (Brush)GetValue(FromProperty);
            }
            set
            {
                SetValue(FromProperty, value);
            }
        }

        public Brush To
        {
            get
            {
                return (Brush)GetValue(ToProperty);
            }
            set
            {
                SetValue(ToProperty, value);
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Freezable requires this so that clones are also BrushAnimation instances.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BrushAnimation();
        }
        #endregion

        #region Public Methods

        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            // The values are cast with as, so a value that is not a Brush arrives as null.
            return GetCurrentValue(defaultOriginValue as Brush, defaultDestinationValue as Brush, animationClock);
        }

        public object GetCurrentValue(Brush defaultOriginValue, Brush defaultDestinationValue, AnimationClock animationClock)
        {
            // With no progress value the clock is not active, and a transparent brush is returned.
            if (!animationClock.CurrentProgress.HasValue)
            {
                return Brushes.Transparent;
            }

            // A null From or To falls back to the value supplied by the animation system.
            defaultOriginValue = From ?? defaultOriginValue;
            defaultDestinationValue = To ?? defaultDestinationValue;

            // At exactly 0 or 1 the brushes themselves are returned, so no VisualBrush is built.
            if (animationClock.CurrentProgress.Value == 0)
            {
                return defaultOriginValue;
            }

            if (animationClock.CurrentProgress.Value == 1)
            {
                return defaultDestinationValue;
            }

            // Example: at progress 0.25 an opaque end brush is drawn at 25% opacity over the start
            // brush, giving one part end to three parts start. A new Border tree and VisualBrush
            // are built on every intermediate tick.
            var visual = new Border()
            {
                Width = 1,
                Height = 1,
                Background = defaultOriginValue,
                Child = new Border()
                {
                    Background = defaultDestinationValue,
                    Opacity = animationClock.CurrentProgress.Value
                }
            };

            return new VisualBrush(visual);
        }
        #endregion

        #region Fields

        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register(nameof(From), typeof(Brush), typeof(BrushAnimation));

        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register(nameof(To), typeof(Brush), typeof(BrushAnimation));
        #endregion
    }
}
