/*
 * Declares a graphic note entity in which each visual setting is an editable component: colours,
 * text and font settings, opacity, text alignment, rotation and margin, border, corner radius,
 * stroke and shape type.
 */
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Enums;
using DalroVio.Entities.Interfaces;
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Entities.Windows.Interfaces
{
    public interface INoteEntity : IGraphicComponentEntity
    {
        IEditableComponent<Color> BackgroundColor { get; }
        IEditableComponent<Color> ForegroundColor { get; }

        IEditableComponent<string> Text { get; }
        IEditableComponent<FontFamily> FontFamily { get; }
        IEditableComponent<FontWeight> FontWeight { get; }
        /// <summary>
        /// Font size and corner radius take whole numbers, while opacity, rotation, margin and
        /// stroke thickness use doubles.
        /// </summary>
        IEditableComponent<int> FontSize { get; }
        
        IEditableComponent<bool> Italic { get; }
        IEditableComponent<bool> Underline { get; }

        IEditableComponent<double> Opacity { get; }
          
        IEditableComponent<HorizontalAlignment> TextHorizontalAlignment { get; }
        IEditableComponent<VerticalAlignment> TextVerticalAlignment { get; }
        IEditableComponent<double> TextRotateAngle { get; }

        IEditableComponent<double> TextMargin { get; }

        IEditableComponent<Color> BorderBrush { get; }

        IEditableComponent<int> CornerRadius { get; }

        IEditableComponent<double> StrokeThickness { get; }

        IEditableComponent<ShapeType> ShapeType { get; }

        /// <summary>
        /// This property wraps a nullable double, so the dash array can be absent rather than zero.
        /// </summary>
        IEditableComponent<double?> StrokeDashArray { get; }
    }
}
