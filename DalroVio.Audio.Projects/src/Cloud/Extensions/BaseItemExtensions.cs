using DalroVio.Audio.Projects.Cloud.Models;

namespace DalroVio.Audio.Projects.Cloud.Extensions
{
    public static class BaseItemExtensions
    {
        /// <summary>
        /// The item itself or its nearest parent folder of type <typeparamref name="T"/>; null when none is.
        /// </summary>
        public static T FindUp<T>(this BaseItem item) where T : BaseItem
        {
            for (BaseItem current = item; current != null; current = current.Parent)
            {
                if (current is T found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
