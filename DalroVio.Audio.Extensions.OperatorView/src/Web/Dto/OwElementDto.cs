/*
 * Serializable description of one operator view element: its id, type, current state value,
 * free-form properties, position, size and stacking order.
 */
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Extensions.OperatorView.Web.Dto
{
    [Serializable]
    public class OwElementDto
    {
        public OwElementDto()
        {
            Properties = new Dictionary<string, Object>();
            // IsEnabled is an int flag rather than a bool, and it starts at 1.
            IsEnabled = 1;
        }
        public System.Guid Guid { get; set; }
        public string ElementType { get; set; }
        public Object StateValue { get; set; }
        public int IsEnabled { get; set; }
        public Dictionary<string, Object> Properties { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public int ZIndex { get; set; }
    }
}
