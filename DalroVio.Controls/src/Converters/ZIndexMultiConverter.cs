/*
 * Gives access to one shared MaxZIndexMultiConverter and one shared MinZIndexMultiConverter. Each
 * instance sits in its own nested static holder, so it is created on first access of its property.
 */
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Media.Effects;

namespace DalroVio.Controls.Converters
{
    public class ZIndexMultiConverter
    {
        /// <summary>
        /// Returns the same instance on every call.
        /// </summary>
        public static MaxZIndexMultiConverter Max
        {
            get
            {
                return MaxInstancer._Instance;
            }
        }

        public static MinZIndexMultiConverter Min
        {
            get
            {
                return MinInstancer._Instance;
            }
        }

        #region Nested types

        /// <summary>
        /// Separate holders let Max and Min be created independently, each on first use.
        /// </summary>
        private static class MaxInstancer
        {
            #region Fields

            internal static readonly MaxZIndexMultiConverter _Instance = new MaxZIndexMultiConverter();

            #endregion Fields
        }

        private static class MinInstancer
        {
            #region Fields

            internal static readonly MinZIndexMultiConverter _Instance = new MinZIndexMultiConverter();

            #endregion Fields
        }

        #endregion Nested types
    }
}
