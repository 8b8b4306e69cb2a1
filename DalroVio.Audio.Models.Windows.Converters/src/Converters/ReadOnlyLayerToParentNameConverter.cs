/*
 * Labels a read-only input-equalizer layer with the name of the top-level owner of the layer it
 * references. The converter climbs the Parent chain from the referenced layer to the root. It uses
 * the root's entity Name when the root is an IEntity, and the root's ContainerName otherwise.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Windows.Data;
    using global::System.Globalization;

    using Models.InputEqualizer;
    using DalroVio.Entities;

    [ValueConversion(typeof(InputEqualizerReadOnlyLayer), typeof(String))]
    public class ReadOnlyLayerToParentNameConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly ReadOnlyLayerToParentNameConverter _Instance =
                new ReadOnlyLayerToParentNameConverter();
        }

        public static ReadOnlyLayerToParentNameConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var iqReadOnlyLayer = value as InputEqualizerReadOnlyLayer;
            if (iqReadOnlyLayer != null)
            {
                // ReferenceLayer must implement IComponentContainer, because parent is
                // dereferenced below without a null check.
                var parent = iqReadOnlyLayer.ReferenceLayer as IComponentContainer;
                while (parent.Parent != null)
                    parent = parent.Parent;

                if (parent is IEntity)
                    return ((IEntity)parent).Name;

                return parent.ContainerName;
            }

            // Other values give an empty name instead of DoNothing, which clears the text.
            return String.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a read only parent layer name to a layer instance");
        } 

        #endregion
    }
}
