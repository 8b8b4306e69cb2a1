namespace DalroVio.Audio.Extensions.HealthPlus.Models
{
    /// <summary>
    /// Value range of a graph whose left and right handle bounds are regenerated whenever Min or
    /// Max changes.
    /// </summary>
    public class GraphBounds : Range
    {
        /// <summary>
        /// Left handers bounds
        /// </summary>
        public DynamicBounds LeftBounds { get; set; }
        /// <summary>
        /// Right handers bounds
        /// </summary>
        public DynamicBounds RightBounds { get; set; }
        /// <summary>
        /// Updating state
        /// </summary>
        public bool IsUpdating { get; private set; }

        public GraphBounds() : base()
        {
            LeftBounds = new DynamicBounds(this);
            RightBounds = new DynamicBounds(this);
        }
        /// <summary>
        /// Copy constructor: the new handle bounds belong to this instance and take their settings
        /// from the source's handles.
        /// </summary>
        public GraphBounds(GraphBounds bounds) : base(bounds)
        {
            LeftBounds = new DynamicBounds(this, bounds.LeftBounds);
            RightBounds = new DynamicBounds(this, bounds.RightBounds);
        }

        /// <summary>
        /// Both handle bounds are owned by this instance and disposed along with it.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            LeftBounds.Dispose();
            RightBounds.Dispose();

            base.DisposeManagedResources();
        }

        /// <summary>
        /// The handles are regenerated only after the base handler has run.
        /// </summary>
        protected override void OnMaxChanged()
        {
            base.OnMaxChanged();

            LeftBounds.GenerateBounds();
            RightBounds.GenerateBounds();
        }
        protected override void OnMinChanged()
        {
            base.OnMinChanged();

            LeftBounds.GenerateBounds();
            RightBounds.GenerateBounds();
        }

        #region Public methods
        /// <summary>
        /// Updates the bounds
        /// </summary>
        /// <param name="min">The new min value</param>
        /// <param name="max">The new max value</param>
        /// <param name="avoidRefresh">True to avoid refresh</param>
        public void UpdateBounds(double min, double max, bool avoidRefresh = false)
        {
            // IsUpdating is true only while the limits are assigned. Each assignment can still
            // fire the Min or Max change handlers, so the handles may regenerate before the final
            // pass below.
            IsUpdating = true;
            Min = min;
            Max = max;
            IsUpdating = false;

            // With avoidRefresh, the final regeneration is skipped, and the handles keep whatever
            // the change handlers produced.
            if(avoidRefresh)
                return;
            
            LeftBounds.GenerateBounds();
            RightBounds.GenerateBounds();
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
            AbsoluteMax = absoluteMax;
            AbsoluteMin = absoluteMin;
            AbsoluteMax = absoluteMax;
            Max = max;
            Min = min;
            Max = max;
            IsUpdating = false;

            if (avoidRefresh)
                return;

            LeftBounds.GenerateBounds();
            RightBounds.GenerateBounds();
        }
        #endregion
    }
}
