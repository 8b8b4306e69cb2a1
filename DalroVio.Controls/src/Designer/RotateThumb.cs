/*
 * Rotates the enclosing DesignerBoxItem around its RenderTransformOrigin while the thumb is
 * dragged. DragStarted finds the item and its DesignerCanvas parent, then records the rotation
 * center, the vector from center to mouse and the starting angle. DragDelta adds the signed angle
 * between that start vector and the current mouse vector to the starting angle. Holding Shift
 * snaps the result to the nearest multiple of 15 degrees. If the item's direct parent is not a
 * DesignerCanvas, dragging does nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

// ReSharper disable once CheckNamespace
namespace DalroVio.Controls.Designer;

public class RotateThumb : Thumb
{
    /// <summary>
    /// These fields are captured in RotateThumb_DragStarted and read by each following DragDelta,
    /// so they only describe the current drag.
    /// </summary>
    private Point m_centerPoint;
    private DesignerCanvas? m_designerCanvas;
    private ContentControl? m_designerItem;
    private double m_initialAngle;
    private RotateTransform? m_rotateTransform;
    private Vector m_startVector;

    public RotateThumb()
    {
        DragDelta += RotateThumb_DragDelta;
        DragStarted += RotateThumb_DragStarted;
    }

    /// <summary>
    /// The snap targets are every multiple of 15 from -360 to 360.
    /// </summary>
    private readonly int[] m_rotateAngleList = new int[]
    {
        0, 15, 30,
        45, 60, 75,
        90, 105, 120, 135,
        150, 165, 180,
        195, 210, 225,
        240, 255, 270,
        285, 300, 315,
        330, 345, 360,
        -15, -30, -45,
        -60, -75, -90,
        -105, -120, -135,
        -150, -165, -180,
        -195, -210, -225,
        -240, -255, -270,
        -285, -300, -315,
        -330, -345, -360
    };

    private void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
    {
        m_designerItem = DalroVio.Windows.VisualTreeHelper.FindParent<DesignerBoxItem>(sender as DependencyObject);

        if (m_designerItem != null)
        {
            // Only a DesignerCanvas that is the direct visual parent of the item counts. Any other
            // parent leaves m_designerCanvas null, which disables the drag.
            m_designerCanvas = System.Windows.Media.VisualTreeHelper.GetParent(m_designerItem) as DesignerCanvas;

            if (m_designerCanvas != null)
            {
                // Converts the transform origin into canvas coordinates. For example, a 100x50
                // item with origin (0.5, 0.5) rotates around its point (50, 25), translated into
                // the canvas.
                m_centerPoint = m_designerItem.TranslatePoint(new Point(m_designerItem.ActualWidth * m_designerItem.RenderTransformOrigin.X,
                    m_designerItem.ActualHeight * m_designerItem.RenderTransformOrigin.Y), m_designerCanvas);

                var startPoint = Mouse.GetPosition(m_designerCanvas);

                m_startVector = Point.Subtract(startPoint, m_centerPoint);

                m_rotateTransform = m_designerItem.RenderTransform as RotateTransform;

                // A missing RenderTransform, or one that is not a RotateTransform, is replaced by
                // a zero rotation. The drag then starts from 0 degrees.
                if (m_rotateTransform == null)
                {
                    m_designerItem.RenderTransform = new RotateTransform(0);
                    m_initialAngle = 0;
                }
                else
                    m_initialAngle = m_rotateTransform.Angle;
            }
        }
    }

    private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (m_designerItem != null && m_designerCanvas != null)
        {
            var newPoint = Mouse.GetPosition(m_designerCanvas);
            var newvector = Point.Subtract(newPoint, m_centerPoint);

            // Vector.AngleBetween returns a signed angle in degrees between -180 and 180, measured
            // from the start vector.
            var angle = Vector.AngleBetween(m_startVector, newvector);

            var rotateTransform = m_designerItem.RenderTransform as RotateTransform;
            // The drag angle is rounded to whole degrees. For example, a start of 350 plus a drag
            // of 20.4 gives 370, which the next step wraps to 10.
            double angleChange = m_initialAngle + Math.Round(angle, 0);

            // A single wrap is enough because the start angle plus one AngleBetween result stays
            // within one turn of the range -360 to 360.
            if (angleChange > 360)
            {
                angleChange -= 360;
            } else if (angleChange < -360)
            {
                angleChange += 360;
            }
               
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                double closestAngle = double.PositiveInfinity;
                double closestDifference = double.PositiveInfinity;
                for (int i = 0; i < m_rotateAngleList.Length; i++)
                {
                    double dif = Math.Abs(m_rotateAngleList[i] - angleChange);
                    // The strict comparison makes ties go to the earlier list entry. For example,
                    // 7.5 snaps to 0, and so does -7.5, because 0 comes before -15 in the list.
                    if (dif < closestDifference)
                    {
                        closestDifference = dif;
                        closestAngle = m_rotateAngleList[i];
                    }
                }
                rotateTransform!.Angle = closestAngle;
            }
            else
            {
                rotateTransform!.Angle = angleChange;
            }

            // Invalidates the measure so the layout is recalculated for the new angle.
            m_designerItem.InvalidateMeasure();
        }
    }
}
