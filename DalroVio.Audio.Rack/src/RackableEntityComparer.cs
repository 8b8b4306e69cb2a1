/*
 * Orders rackable entities by ascending RackPosition and places null entries last.
 */
using DalroVio.Entities;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Rack
{
    public class RackableEntityComparer : IComparer<IRackableEntity>
    {
        private static RackableEntityComparer m_istance;
        public static RackableEntityComparer Istance
        {
            get
            {
                // The single instance is created the first time it is read.
                return m_istance ?? (m_istance = new RackableEntityComparer());
            }
        }

        private RackableEntityComparer()
        {
        }

        /// <summary>
        /// Because x is checked first, comparing two nulls returns 1.
        /// </summary>
        public int Compare(IRackableEntity x, IRackableEntity y)
        {
            if (x == null)
                return 1;
            if (y == null)
                return -1;

            return x.RackPosition.CompareTo(y.RackPosition);
        }

    }
}
