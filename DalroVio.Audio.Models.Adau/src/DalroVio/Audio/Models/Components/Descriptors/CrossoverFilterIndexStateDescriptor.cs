/*
 * Provides one shared descriptor for a discrete state named Index, which identifies the parametric
 * filter assigned to a crossover.
 */
using System;

namespace DalroVio.Audio.Models.Components.Descriptors
{
    public sealed class CrossoverFilterIndexStateDescriptor : DalroVio.Audio.Components.Descriptors.DiscreteStateDescriptor
    {
        public static CrossoverFilterIndexStateDescriptor Instance { get { return Instancer._Instance; } }

        public override string Name { get { return "Index"; } }

        public override string Description { get { return "The value identifies the index of the parametric filter assigned to current crossover"; } }

        private CrossoverFilterIndexStateDescriptor() { }

        /// <summary>
        /// The holder's static field initializer creates the single instance once, and the private
        /// constructor stops any others.
        /// </summary>
        private static class Instancer { internal static readonly CrossoverFilterIndexStateDescriptor _Instance = new CrossoverFilterIndexStateDescriptor(); }
    }
}
