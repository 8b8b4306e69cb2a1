/*
 * Draws two vertical connector lines between the child controls gpo1 and gpo2. When either child
 * raises LayoutUpdatedDone, the handler maps that child's link point from its grid into KGpos
 * coordinates and caches the X and Y. It then repositions both lines from all four cached values,
 * so each line runs from gpo1's Y to gpo2's Y.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for KDSPGposControl.xaml
    /// </summary>
    public partial class KDSPGposControl : UserControl
    {
        #region Private Variable

        /// <summary>
        /// Cached link coordinates in KGpos space; they start at 0, so lines drawn before a child
        /// has reported use 0 for that child's end.
        /// </summary>
        private double m_LeftLine1 = 0;
        private double m_LeftLine2 = 0;

        private double m_YGpo1 = 0;
        private double m_YGpo2 = 0;

        #endregion

        public KDSPGposControl()
        {
            InitializeComponent();
            
            gpo1.LayoutUpdatedDone += OnKGpoControlLayoutUpdatedDone;
            gpo2.LayoutUpdatedDone += OnKGpoControlLayoutUpdatedDone;
            this.LayoutUpdated += OnKGpoControlLayoutUpdatedDone;
            
        }

        public void OnKGpoControlLayoutUpdatedDone(object sender, EventArgs e)
        {
            KDSPGpoControl gpo = sender as KDSPGpoControl;
            if (gpo != null)
            {                
                Point tPoint;

                // The child is picked by a "1" or "2" in its name: gpo1 supplies its down-left
                // point through grid1, and gpo2 supplies its up-right point through grid2.
                if (gpo.Name.Contains("1"))
                {                    
                    tPoint = (this.grid1.TransformToAncestor(this.KGpos)).Transform(gpo1.LinkDownLeft);
                    m_YGpo1 = tPoint.Y;
                    m_LeftLine1 = tPoint.X;
                }
                else if (gpo.Name.Contains("2"))
                {                    
                    tPoint = (this.grid2.TransformToAncestor(this.KGpos)).Transform(gpo2.LinkUpRight);                    
                    m_YGpo2 = tPoint.Y;
                    m_LeftLine2 = tPoint.X;
                }
                    
                Canvas.SetLeft(this.downLeft12, m_LeftLine1);
                Canvas.SetTop(this.downLeft12, m_YGpo1);
                // Y2 is the vertical gap measured from the line's top; for example, gpo1 at Y 120
                // and gpo2 at Y 300 give Y2 = 180, so the line ends at 300.
                this.downLeft12.Y2 = m_YGpo2 - m_YGpo1;

                // The second line shares the first line's top and length and differs only in X,
                // which is taken from gpo2's point.
                Canvas.SetLeft(this.downRight12, m_LeftLine2);
                Canvas.SetTop(this.downRight12, m_YGpo1);
                this.downRight12.Y2 = m_YGpo2 - m_YGpo1;
                
                                
            }

        }
        
    }
}
