// Stand-in for Caliburn.Micro's ScreenExtensions (old synchronous API): lets a child follow its
// parent's activation and deactivation.
namespace Caliburn.Micro
{
    public static class ScreenExtensions
    {
        /// <summary>
        /// Activates the item when it can be activated.
        /// </summary>
        public static void TryActivate(object potentialActivatable)
        {
            (potentialActivatable as IActivate)?.Activate();
        }

        /// <summary>
        /// Deactivates (or closes) the item when it can be deactivated.
        /// </summary>
        public static void TryDeactivate(object potentialDeactivatable, bool close)
        {
            (potentialDeactivatable as IDeactivate)?.Deactivate(close);
        }

        /// <summary>
        /// Activates the child each time the parent is activated.
        /// </summary>
        public static void ActivateWith(this IActivate child, IActivate parent)
        {
            parent.Activated += (sender, e) => child.Activate();
        }

        /// <summary>
        /// Deactivates (or closes) the child each time the parent is deactivated (or closed).
        /// </summary>
        public static void DeactivateWith(this IDeactivate child, IDeactivate parent)
        {
            parent.Deactivated += (sender, e) => child.Deactivate(e.WasClosed);
        }

        /// <summary>
        /// Activates and deactivates (or closes) the child each time the parent is.
        /// </summary>
        public static void ConductWith<TChild, TParent>(this TChild child, TParent parent)
            where TChild : IActivate, IDeactivate
            where TParent : IActivate, IDeactivate
        {
            child.ActivateWith(parent);
            child.DeactivateWith(parent);
        }
    }
}
