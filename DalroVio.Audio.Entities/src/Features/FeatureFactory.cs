using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Entities.Features
{
    /// <summary>
    /// Generates a <see cref="Feature"/> for each <see cref="IFeatureable"/> item it can extend, attaches it to the
    /// item's feature collection and keeps track of it, so the feature plug-in can detach all of them when it unloads.
    /// </summary>
    public abstract class FeatureFactory
    {
        private readonly Guid m_id;
        private readonly Dictionary<IFeatureable, Feature> m_attached = new Dictionary<IFeatureable, Feature>();

        protected FeatureFactory(Guid id)
        {
            m_id = id;
        }

        /// <summary>
        /// Gets the id of this factory and of the features it generates
        /// </summary>
        public Guid Guid => m_id;

        /// <summary>
        /// Gets the guid of the plug-in this factory comes from
        /// </summary>
        public abstract Guid PluginGuid { get; }

        public abstract string Name { get; }

        public abstract string Description { get; }

        /// <summary>
        /// Gets whether this factory has a feature for the specified item
        /// </summary>
        public abstract bool CanExtend(IFeatureable item);

        /// <summary>
        /// Creates the feature for the specified item (not yet attached)
        /// </summary>
        protected abstract Feature GenerateFeature(IFeatureable item);

        /// <summary>
        /// Attaches a new feature to the item when this factory can extend it and has not done so yet.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="recursive">Also attach to the item's featureable children, depth first</param>
        /// <returns>True when a feature was attached to <paramref name="item"/> itself</returns>
        public bool TryAttachFeatureTo(IFeatureable item, bool recursive)
        {
            if (item == null)
            {
                return false;
            }

            bool attached = false;
            if (CanExtend(item))
            {
                Feature feature = null;
                lock (m_attached)
                {
                    if (!m_attached.ContainsKey(item))
                    {
                        feature = GenerateFeature(item);
                        if (feature != null && item.Features._Add(feature))
                        {
                            m_attached.Add(item, feature);
                        }
                        else
                        {
                            feature = null;
                        }
                    }
                }

                if (feature != null)
                {
                    feature._Attach(item);
                    attached = true;
                }
            }

            if (recursive)
            {
                foreach (IFeatureable child in item.FeatureableChildren ?? Enumerable.Empty<IFeatureable>())
                {
                    TryAttachFeatureTo(child, true);
                }
            }

            return attached;
        }

        /// <summary>
        /// Detaches and disposes the feature this factory attached to the item.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="recursive">Also detach from the item's featureable children</param>
        /// <returns>True when a feature was detached from <paramref name="item"/> itself</returns>
        public bool TryDetachFeatureFrom(IFeatureable item, bool recursive)
        {
            if (item == null)
            {
                return false;
            }

            Feature feature;
            lock (m_attached)
            {
                if (m_attached.TryGetValue(item, out feature))
                {
                    m_attached.Remove(item);
                }
            }

            if (feature != null)
            {
                Detach(item, feature);
            }

            if (recursive)
            {
                foreach (IFeatureable child in item.FeatureableChildren ?? Enumerable.Empty<IFeatureable>())
                {
                    TryDetachFeatureFrom(child, true);
                }
            }

            return feature != null;
        }

        /// <summary>
        /// Detaches and disposes every feature this factory attached.
        /// </summary>
        public void _InvokeDetachAllFeatures()
        {
            KeyValuePair<IFeatureable, Feature>[] attached;
            lock (m_attached)
            {
                attached = m_attached.ToArray();
                m_attached.Clear();
            }

            foreach (var pair in attached)
            {
                Detach(pair.Key, pair.Value);
            }
        }

        private static void Detach(IFeatureable item, Feature feature)
        {
            item.Features._Remove(feature);
            feature._Detach();
            feature.Dispose();
        }
    }
}
