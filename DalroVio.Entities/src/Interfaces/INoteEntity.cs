/*
 * Describes a note as a set of editable components, each holding one WPF setting for its text,
 * font, colors, alignment, border or shape, so a note's look is read and changed one component at
 * a time.
 */
using DalroVio.Entities.Enums;
using System.Windows;
using System.Windows.Media;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Entities.Interfaces
{
    public interface INoteEntity : IGraphicComponentEntity, ISupportBothWorkspaceSides
    {
        IEditableComponent<Color> BackgroundColor { get; }
        IEditableComponent<Color> ForegroundColor { get; }
        IEditableComponent<string> Text { get; }
        IEditableComponent<FontFamily> FontFamily { get; }
        IEditableComponent<FontWeight> FontWeight { get; }
        IEditableComponent<int> FontSize { get; }
        IEditableComponent<bool> Italic { get; }
        IEditableComponent<bool> Underline { get; }
        IEditableComponent<double> Opacity { get; }
        IEditableComponent<HorizontalAlignment> TextHorizontalAlignment { get; }
        IEditableComponent<VerticalAlignment> TextVerticalAlignment { get; }
        IEditableComponent<double> TextRotateAngle { get; }
        IEditableComponent<double> TextMargin { get; }
        /// <summary>
        /// Holds a Color value, not a Brush object, like the two color components above.
        /// </summary>
        IEditableComponent<Color> BorderBrush { get; }
        IEditableComponent<int> CornerRadius { get; }
        IEditableComponent<double> StrokeThickness { get; }
        IEditableComponent<ShapeType> ShapeType { get; }
        /// <summary>
        /// The double here is nullable, so this component can hold no value at all, unlike
        /// StrokeThickness.
        /// </summary>
        IEditableComponent<double?> StrokeDashArray { get; }
    }
}
