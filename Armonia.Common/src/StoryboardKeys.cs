/*
 * Exposes one shared ComponentResourceKey, owned by this class with id "STORYBOARD_MouseOver", for
 * looking up a storyboard resource.
 */
using System.Windows;

namespace Armonia.Common
{
    public static class StoryboardKeys
    {
        public static ComponentResourceKey MouseOver
        {
            get { return m_MouseOver; }
        }
        private static readonly ComponentResourceKey m_MouseOver = new ComponentResourceKey(typeof(StoryboardKeys), "STORYBOARD_MouseOver");
    }
}
