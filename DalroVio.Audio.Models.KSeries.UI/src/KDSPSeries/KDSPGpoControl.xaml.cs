/*
 * Tracks where the ends of the link paths drawn inside this control sit in the control's own
 * coordinates, so that an enclosing control can draw connectors to them. On each layout pass,
 * OnLayoutUpdated walks a fixed list of path and point pairs. It maps each point through the
 * path's geometry transform and then up to this control, stores it in the Link property chosen by
 * the path's name, and raises the bubbling LayoutUpdatedDone event. The click handlers set an
 * adorner style on this control before executing ShowOverlay, so the overlay opens with the style
 * for the button pressed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using DalroVio.Controls.Decorators;
using DalroVio.Audio.Models.KDSPSeries.Resources;

namespace DalroVio.Audio.Models.KDSPSeries
{
    /// <summary>
    /// Interaction logic for KdspGpoControl.xaml
    /// </summary>
    public partial class KDSPGpoControl : UserControl
    {
        /// <summary>
        /// Bubbling event raised each time a link point has just been stored, so a handler can read
        /// a freshly updated Link property.
        /// </summary>
        public static readonly RoutedEvent LayoutUpdatedDoneEvent =
                        EventManager.RegisterRoutedEvent("LayoutUpdatedDone", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(KDSPGpoControl));

        /// <summary>
        /// LayoutUpdatedDone Event
        /// </summary>
        public event RoutedEventHandler LayoutUpdatedDone
        {
            add { AddHandler(LayoutUpdatedDoneEvent, value); }
            remove { RemoveHandler(LayoutUpdatedDoneEvent, value); }
        }

        #region public proprety

        /// <summary>
        /// Points are in this control's coordinates and stay at (0,0) until a layout pass stores
        /// them; only the down-left and up-right paths are listed in GetAnchorPoints, so this class
        /// sets only LinkDownLeft and LinkUpRight.
        /// </summary>
        public Point LinkDownRight { get; set; }
        public Point LinkDownLeft { get; set; }
        public Point LinkUpRight { get; set; }
        public Point LinkUpLeft { get; set; }

        #endregion

        public KDSPGpoControl()
        {
            InitializeComponent();

            // LayoutUpdated fires after layout passes anywhere in the tree, so the link points are
            // recomputed whenever the control moves or resizes.
            LayoutUpdated += OnLayoutUpdated;


        }

        /// <summary>
        /// Each point is later passed through the path's GeometryTransform, so it is given in the
        /// path's untransformed geometry space.
        /// </summary>
        private IEnumerable<Pair<Path, Point>> GetAnchorPoints()
        {
            yield return new Pair<Path, Point>(pathLinkDownLeft, new Point(0, 1));            
            yield return new Pair<Path, Point>(pathLinkUpRight, new Point(0, 0));
        }

        /// <summary>
        /// The delegate that gets called from the routed event when layout is updated. 
        /// </summary>
        public void OnLayoutUpdated(object sender, EventArgs e)
        {
            foreach (Pair<Path, Point> x in GetAnchorPoints())
            {
                // TransformToAncestor needs the path to sit inside this control's visual tree, so
                // a pair is skipped until the control is loaded and holds that path.
                if (IsLoaded &&
                    IsAncestorOf(x.First))
                {
                    var geometryTransform = x.First.GeometryTransform;
                    if (geometryTransform != null)
                    {
                        var point = geometryTransform.Transform(x.Second);

                        GeneralTransform transformAToC;
                        // If the transform cannot be computed, the whole pass stops; any remaining
                        // anchors keep their old values until the next layout pass.
                        try
                        {
                            transformAToC = x.First.TransformToAncestor(this);
                        }
                        catch (Exception)
                        {
                            return;
                        }
                        // For example, a point at (0,40) in the path's space, with the path offset
                        // by (10,5) inside this control, is stored as (10,45).
                        point = transformAToC.Transform(point);
                        
                        // The property is chosen only by substrings of the path name, so a path
                        // whose name has none of them stores nothing but still raises the event.
                        if (x.First.Name.Contains("DownLeft"))
                        {
                            LinkDownLeft = point;
                        }
                        else if (x.First.Name.Contains("UpLeft"))
                        {
                            LinkUpLeft = point;
                        }
                        else if (x.First.Name.Contains("UpRight"))
                        {
                            LinkUpRight = point;
                        }
                        else if (x.First.Name.Contains("DownRight"))
                        {
                            LinkDownRight = point;
                        }
                        RoutedEventArgs newArgs = new RoutedEventArgs(KDSPGpoControl.LayoutUpdatedDoneEvent);
                        RaiseEvent(newArgs);
                        
                    }
                }
            }
        }      

        #region Private Method

        private void PtGenerator_Click(object sender, RoutedEventArgs e)
        {            
            // The style must be set on this control before ShowOverlay runs, because the overlay
            // is shown with whatever adorner style is set at that moment.
            var style = OverlayStyles.STYLE_PtGenerator as Style;
                Overlay.SetAdornerStyle(this, style);

            Overlay.ShowOverlay.Execute(null, this);
            
        }

        private void PtDetectinput_Click(object sender, RoutedEventArgs e)
        {
            var style = OverlayStyles.STYLE_PtDetectInput as Style;
            Overlay.SetAdornerStyle(this, style);

            Overlay.ShowOverlay.Execute(null, this);        
        }

        private void PtDetectOutput_Click(object sender, RoutedEventArgs e)
        {
            var style = OverlayStyles.STYLE_PtDetectOutput as Style;
            Overlay.SetAdornerStyle(this, style);

            Overlay.ShowOverlay.Execute(null, this);       
        }

        private void LoadMonitor_Click(object sender, RoutedEventArgs e)
        {
            var style = OverlayStyles.STYLE_LoadMonitor as Style;
            Overlay.SetAdornerStyle(this, style);

            Overlay.ShowOverlay.Execute(null, this);
        }

        #endregion
    }
}
