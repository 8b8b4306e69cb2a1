/*
 * Builds a LayoutData for a binding whose source is a component or a component container, and
 * offers FindLayoutId to compute the same kind of identifier outside a binding. Both methods add a
 * "Channel" plus index prefix when the starting container is a Channel. Both then climb the Parent
 * chain to the root, whose Id is placed in front of the name when the root is an IEntity. The
 * converter only works one way.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using DalroVio.Controls.Layout;
    using DalroVio.Entities;
    using DalroVio.Entities.Components;

    public class DataContextToLayoutDataConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly DataContextToLayoutDataConverter _Instance
                = new DataContextToLayoutDataConverter();
        }

        public static DataContextToLayoutDataConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        //Value is a Device or an IComponent
        //Parameter is an Array of 4 Objects (Name:String, LayoutSetting, IsEnabled:Bool=True, IsVisible:Bool=True)
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            String name = String.Empty;
            LayoutSettings layoutsettings = null;
            Boolean? isEnabled = null;
            Boolean? isVisible = null;

            // A component is resolved to its owning container, and otherwise the value itself is
            // tried as a container. Any other type of value ends in Binding.DoNothing.
            IComponent component = value as IComponent;
            IComponentContainer container = component != null ? component.Container : value as IComponentContainer;

            if (container != null)
            {
                //If container is a channel, add its index to name
                if (typeof(Channel).IsAssignableFrom(container.GetType()))
                    name = "Channel" + ((Channel)container).Index;

                //Run while parent not null
                while (container.Parent != null)
                    container = container.Parent;

                // Only a root that is an IEntity yields a LayoutData. A root of any other type
                // falls through to DoNothing.
                IEntity entity = container as IEntity;
                if (entity != null)
                {
                    Array arr = parameter as Array;
                    if (arr != null && arr.Length > 0)
                    {
                        // The first parameter element is appended after any channel prefix:
                        // Channel index 2 with "Gain" gives "Channel2Gain". A first element that
                        // isn't a string appends nothing.
                        name += arr.GetValue(0) as String;

                        if (arr.Length >= 2)
                            layoutsettings = arr.GetValue(1) as LayoutSettings;
                        if (arr.Length >= 3)
                            isEnabled = arr.GetValue(2) as Boolean?;
                        if (arr.Length >= 4)
                            isVisible = arr.GetValue(3) as Boolean?;

                        // isEnabled and isVisible stay null unless they are supplied as booleans,
                        // so an array shorter than four elements, or one with a mistyped element,
                        // returns DoNothing.
                        if (name != null && layoutsettings != null && isEnabled.HasValue && isVisible.HasValue)
                            return new LayoutData(entity.Id + name, layoutsettings, isEnabled.Value, isVisible.Value, entity);
                    }
                }
            }

            // DoNothing leaves the target property at its current value instead of overwriting it.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Builds the identifier without requiring an entity. The channel prefix and parameter are
        /// applied before the walk to the root. If the root isn't an IEntity, the bare name is
        /// returned without an Id. componentContainer must not be null because GetType is called on
        /// it.
        /// </summary>
        public static String FindLayoutId(IComponentContainer componentContainer, String parameter)
        {
            String name = String.Empty;

            //If container is a channel, add its index to name
            if (typeof(Channel).IsAssignableFrom(componentContainer.GetType()))
                name = "Channel" + ((Channel)componentContainer).Index;

            name += parameter;

            //Run while parent not null
            while (componentContainer.Parent != null)
                componentContainer = componentContainer.Parent;

            IEntity entity = componentContainer as IEntity;
            if (entity != null)
                return entity.Id + name;

            return name;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from LayoutData to Guid");
        }

        #endregion
    }
}
