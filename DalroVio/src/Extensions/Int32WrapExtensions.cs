namespace DalroVio.Extensions
{
    public static class Int32WrapExtensions
    {
        /// <summary>
        /// Wraps value into [min, max): max itself wraps to min.
        /// </summary>
        public static int Wrap(this int value, int min, int max)
        {
            return value.Wrap(min, max, false);
        }
    }
}
