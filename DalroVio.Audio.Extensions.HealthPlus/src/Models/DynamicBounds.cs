using System;

namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// Value range of one of a graph's side rulers (left or right). It belongs to the graph's
    /// <see cref="GraphBounds"/>, which asks it to regenerate its bounds whenever the graph's range
    /// changes: the visible window is then brought back inside the ruler's absolute limits.
    /// </summary>
    public class DynamicBounds : Range
    {
        private GraphBounds m_owner;

        /// <summary>Updating state</summary>
        public bool IsUpdating { get; private set; }

        public DynamicBounds(GraphBounds owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// The new bounds belong to <paramref name="owner"/> and take their limits from
        /// <paramref name="bounds"/>.
        /// </summary>
        public DynamicBounds(GraphBounds owner, DynamicBounds bounds) : base(bounds)
        {
            m_owner = owner;
        }

        protected override void DisposeManagedResources()
        {
            m_owner = null;

            base.DisposeManagedResources();
        }

        /// <summary>
        /// Brings Min and Max back inside AbsoluteMin..AbsoluteMax, with Max not below Min. Nothing
        /// happens while the bounds or their graph are being updated, or before absolute limits
        /// are set.
        /// </summary>
        public void GenerateBounds()
        {
            if (IsUpdating || (m_owner?.IsUpdating ?? false))
            {
                return;
            }

            if (AbsoluteMax <= AbsoluteMin)
            {
                return;
            }

            var min = Math.Min(Math.Max(Min, AbsoluteMin), AbsoluteMax);
            var max = Math.Min(Math.Max(Max, min), AbsoluteMax);

            Min = min;
            Max = max;
        }

        /// <summary>
        /// Updates the bounds
        /// </summary>
        /// <param name="min">The new min value</param>
        /// <param name="max">The new max value</param>
        /// <param name="avoidRefresh">True to avoid refresh</param>
        public void UpdateBounds(double min, double max, bool avoidRefresh = false)
        {
            IsUpdating = true;
            Min = min;
            Max = max;
            IsUpdating = false;

            if (avoidRefresh)
                return;

            GenerateBounds();
        }

        /// <summary>
        /// Updates the bounds
        /// </summary>
        /// <param name="min">The new min value</param>
        /// <param name="max">The new max value</param>
        /// <param name="absoluteMin">The new absolute min value</param>
        /// <param name="absoluteMax">The new absolute max value</param>
        /// <param name="smallChange">The new small change</param>
        /// <param name="avoidRefresh">True to avoid refresh</param>
        public void UpdateBounds(double min, double max, double absoluteMin, double absoluteMax, double smallChange, bool avoidRefresh = false)
        {
            IsUpdating = true;
            SmallChange = smallChange;
            AbsoluteMin = absoluteMin;
            AbsoluteMax = absoluteMax;
            Min = min;
            Max = max;
            IsUpdating = false;

            if (avoidRefresh)
                return;

            GenerateBounds();
        }
    }
}
