/*
 * WPF template selector that returns one of six data templates according to the ShapeType value it
 * is given, with RectangleTemplate as the fallback for anything else.
 */
using DalroVio.Entities.Enums;
using System.Windows;
using System.Windows.Controls;

namespace DalroVio.Audio.Models.GraphicComponents.TemplatesSelector
{
    public class ShapeTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template is assigned by whoever uses the selector; an unassigned one makes
        /// SelectTemplate return null for its shape.
        /// </summary>
        public DataTemplate RectangleTemplate { get; set; }
        public DataTemplate EllipseTemplate { get; set; }
        public DataTemplate ArrowTemplate { get; set; }
        public DataTemplate TriangleTemplate { get; set; }
        public DataTemplate LineTemplate { get; set; }
        public DataTemplate BubbleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any item that is not a boxed ShapeType, including null, gets RectangleTemplate.
            if (!(item is ShapeType shapeType))
            {
                return RectangleTemplate;
            }

            switch (shapeType)
            {
                case DalroVio.Entities.Enums.ShapeType.Rectangle:
                    return RectangleTemplate;
                case DalroVio.Entities.Enums.ShapeType.Ellipse:
                    return EllipseTemplate;
                case DalroVio.Entities.Enums.ShapeType.Arrow:
                    return ArrowTemplate;
                case DalroVio.Entities.Enums.ShapeType.Triangle:
                    return TriangleTemplate;
                case DalroVio.Entities.Enums.ShapeType.Line:
                    return LineTemplate;
                case DalroVio.Entities.Enums.ShapeType.Bubble:
                    return BubbleTemplate;
            }

            // Reached only for a ShapeType value outside the six handled cases, such as an
            // undefined integer cast to the enum.
            return RectangleTemplate;            
        }
    }
}
