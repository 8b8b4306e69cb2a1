namespace DalroVio.Controls.Designer
{
    using DalroVio.Controls.Designer.States;

    /// <summary>
    /// Base class for states the designer box item and vertex can be.
    /// </summary>
    /// <remarks>
    /// The pattern used for this class changes how you implement a State.<br/>
    /// However, every class that derives from <see cref="DesignerBoxState"/> is stateless.
    /// </remarks>
    public abstract class DesignerBoxState
    {
        /// <summary>
        /// An unlocked stateless instance.
        /// </summary>
        public static DesignerBoxState Default
        {
            get
            {
                // Returns the same shared instance on every call; this works only because derived
                // states keep no per-item data.
                return Instancer._Default;
            }
        }

        /// <summary>
        /// A locked stateless instance (no move, no resize)
        /// </summary>
        public static DesignerBoxState Locked
        {
            get
            {
                return Instancer._Locked;
            }
        }

        /// <summary>
        /// Determines if the item can move.
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True by default.</returns>
        public virtual bool CanMove(DesignerBoxItem item)
        {
            // Derived states override this to stop moves; the base allows them for any item.
            return true;
        }

        /// <summary>
        /// Determines if the right mouse drag operation is enabled.
        /// </summary>
        public virtual bool IsRightMouseDownEnabled()
        {
            // The base enables right mouse drags; derived states decide whether to turn them off.
            return true;
        }

        /// <summary>
        /// Class constructor.
        /// </summary>
        protected DesignerBoxState()
        {
        }

        /// <summary>
        /// Holding the shared instances in a nested static class delays creating them until Default
        /// or Locked is first read, so the derived state classes are not built while the base type
        /// initializes.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// An unlocked stateless instance.
            /// </summary>
            internal static readonly DesignerBoxState _Default = new UnlockedState();

            /// <summary>
            /// A locked stateless instance (no move, no resize)
            /// </summary>
            internal static readonly DesignerBoxState _Locked = new LockedState();
        }
    }
}
