/*
 * Exposes another point generator's output values as this generator's samples for the given
 * filter. It also re-raises that generator's "Points" change notifications, so listeners here
 * refresh when the referenced points change. The constructor stores the reference and subscribes
 * to its PropertyChanging and PropertyChanged events. Dispose unsubscribes and drops the
 * reference, after which GetSamples yields an empty list.
 */
namespace DalroVio.Audio.Common.Equalizers
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using DalroVio.Audio.Common.Interfaces;

    public sealed class DummyFilterPointGenerator : BaseFilterPointGenerator, IDisposable
    {
        /// <summary>
        /// Source of the samples; it is set to null by Dispose, and every method that uses it
        /// checks for null first.
        /// </summary>
        private BaseFilterPointGenerator m_ReferenceGenerator;

        public DummyFilterPointGenerator(IFilter filter, BaseFilterPointGenerator referenceGenerator)
            : base(filter)
        {
            if (referenceGenerator == null)
            {
                throw new ArgumentNullException("referenceGenerator");
            }

            this.m_ReferenceGenerator = referenceGenerator;

            this.AttachEvents();
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Other property names from the referenced generator are ignored, so only point changes
        /// reach listeners of this generator.
        /// </summary>
        private void OnGeneratorPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            // propagate the event only if it is related to the computed points
            if (e.PropertyName.Equals("Points"))
            {
                this.OnPropertyChanging(e.PropertyName);
            }
        }

        private void OnGeneratorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // propagate the event only if it is related to the computed points
            if (e.PropertyName.Equals("Points"))
            {
                this.OnPropertyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Returns whatever the referenced generator currently outputs, without copying or
        /// transforming it.
        /// </summary>
        protected override IEnumerable<double> GetSamples()
        {
            if (this.m_ReferenceGenerator == null)
            {
                return new List<double>();
            }

            return this.m_ReferenceGenerator.GetOutputValues();
        }

        private void AttachEvents()
        {
            if (this.m_ReferenceGenerator == null)
            {
                return;
            }

            this.m_ReferenceGenerator.PropertyChanging += this.OnGeneratorPropertyChanging;
            this.m_ReferenceGenerator.PropertyChanged += this.OnGeneratorPropertyChanged;
        }

        private void DetachEvents()
        {
            if (this.m_ReferenceGenerator == null)
            {
                return;
            }

            this.m_ReferenceGenerator.PropertyChanging -= this.OnGeneratorPropertyChanging;
            this.m_ReferenceGenerator.PropertyChanged -= this.OnGeneratorPropertyChanged;
        }

        /// <summary>
        /// Events are detached only on the disposing path; the finalizer passes false and so leaves
        /// the subscriptions and reference untouched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DetachEvents();
                this.m_ReferenceGenerator = null;
            }
        }

        ~DummyFilterPointGenerator()
        {
            this.Dispose(false);
        }

    }
}
