using System;

namespace DalroVio.Utilities
{
	/// <summary>
	/// Garbage collection shorthands
	/// </summary>
	public static class PGC
	{
		/// <summary>
		/// Full blocking collection: collects, lets the pending finalizers run, then collects what
		/// they released, so a memory reading taken right after reflects only retained objects.
		/// </summary>
		public static void Collect()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}
	}
}
