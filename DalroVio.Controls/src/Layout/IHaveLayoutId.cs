using System;

namespace DalroVio.Controls.Layout
{
    /// <summary>
    /// An element whose layout is saved and restored under its own id.
    /// </summary>
    public interface IHaveLayoutId
    {
        Guid LayoutId { get; }

        /// <summary>
        /// Replaces the id, for example with the one a restored layout was saved under.
        /// </summary>
        void SetLayoutId(Guid layoutId);
    }
}
