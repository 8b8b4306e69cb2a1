/*
 * A mutable holder that pairs an Enum capability type with an availability flag and a free-form
 * parameter table.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using DalroVio.Entities;

namespace DalroVio.Audio.Common
{
    public class CapabilityBag : ICapabilityBag
    {

        #region Constructors
        public CapabilityBag()
        {
            // Parameters always starts as an empty Hashtable. Its setter is private, so callers
            // fill this one instance instead of replacing it.
            Parameters = new Hashtable();
        }
        #endregion

        #region Dependency Properties
        public Enum Type
        {
            get;
            set;
        }

        public bool Available
        {
            get;
            set;
        }

        public IDictionary Parameters
        {
            get;
            private set;
        }
        #endregion
    }
}
