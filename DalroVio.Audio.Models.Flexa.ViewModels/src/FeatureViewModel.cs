/*
 * Pairs a Feature with header and tooltip strings for display. Disposing drops the Feature
 * reference once. The finalizer path does nothing, because all work sits under the disposing
 * branch.
 */
using DalroVio.Audio.Entities.Features;
using System;


namespace DalroVio.Audio.Models.Flexa.ViewModels
{
    /// <summary>
    /// View model corresponding to <see cref="Feature"/>
    /// </summary>
    public class FeatureViewModel : IDisposable
    {
        private bool m_disposed;


        public Feature ModelFeature { get; private set; }

        public string Header { get; set; }

        public string Tooltip { get; set; }


        public FeatureViewModel(Feature feature, string header, string tooltip)
        {
            ModelFeature = feature;
            Header = header;
            Tooltip = tooltip;
        }


        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // A second Dispose returns here without doing anything.
                if (m_disposed)
                {
                    return;
                }
                m_disposed = true;
                ModelFeature = null;
            }
        }

        ~FeatureViewModel()
        {
            Dispose(false);
        }
    }
}
