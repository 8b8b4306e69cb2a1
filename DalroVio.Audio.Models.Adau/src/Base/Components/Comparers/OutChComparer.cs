using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.Base.Components.Comparers
{
    /// <summary>
    /// Orders output channels by GlobalIndex, highest first: DalroVio.Audio.Models.Adau.UI's routing scheme draws the outputs in
    /// reverse when the module's outputs are conciliated. Null channels sort last.
    /// </summary>
    public class OutChComparer : IComparer<AdauBasedChannel>
    {
        private static class Instancer
        {
            internal static readonly OutChComparer _Instance = new OutChComparer();
        }

        public static OutChComparer Default { get { return Instancer._Instance; } }

        public int Compare(AdauBasedChannel x, AdauBasedChannel y)
        {
            if (x == null || y == null)
                return x == y ? 0 : (x == null ? 1 : -1);

            return y.GlobalIndex.CompareTo(x.GlobalIndex);
        }
    }
}
