using System.Collections.Generic;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Interfaces;
using DalroVio.Graphics;

namespace DalroVio.Controls.Interfaces
{
    /// <summary>
    /// Interface to represent a graphics <see cref="IGraphicComponentEntity"/> which can be
    /// connected, and which has source and target anchors as well as source and target points.
    /// </summary>
    public interface IConnectionPathEntity : IGraphicComponentEntity
    {
        #region Properties

        /// <summary>
        /// The intermediate points of the path between its two ends, edited as a single list.
        /// </summary>
        IEditableComponent<IReadOnlyList<Point>> BreakPoints
        {
            get;
        }

        /// <summary>
        /// Each end of the connection exposes both an anchor id and a point, each as its own
        /// editable component.
        /// </summary>
        IEditableComponent<string> SourceAnchorId
        {
            get;
        }

        IEditableComponent<Point> SourcePoint
        {
            get;
        }

        IEditableComponent<string> TargetAnchorId
        {
            get;
        }

        IEditableComponent<Point> TargetPoint
        {
            get;
        }
        #endregion
    }
}
