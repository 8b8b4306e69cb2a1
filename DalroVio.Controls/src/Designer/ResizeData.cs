/*
 * Carries the parameters of one resize step: a relative center point, a change vector, and whether
 * the aspect ratio must be kept.
 */
using System.Windows;

namespace DalroVio.Controls.Designer
{
    public class ResizeData
    {
        public Point RelativeCenterPoint { get; set; }

        public Vector ChangeVector { get; set; }

        /// <summary>
        /// Public field behind LockAspectRatio, defaulting to false until the constructor sets it.
        /// </summary>
        public bool m_LockAspectRatio = false;

        public bool LockAspectRatio
        {
            get
            {
                return m_LockAspectRatio;
            }
            set
            {
                m_LockAspectRatio = value;
            }
        }

        public ResizeData(Point relativeCenterPoint, Vector changeVector, bool lockAspectRatio)
        {
            RelativeCenterPoint = relativeCenterPoint;
            ChangeVector = changeVector;
            LockAspectRatio = lockAspectRatio;
        }
    }
}
