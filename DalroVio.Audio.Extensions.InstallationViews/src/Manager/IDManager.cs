/*
 * Process-wide id allocator that stores taken ids as keys of one shared thread-safe dictionary.
 * GetNextId picks and reserves a free id, Ensure marks a given id as taken, and Reset frees all of
 * them.
 */
using DalroVio.Collections.Threading;
using DalroVio.Extensions;

namespace DalroVio.Audio.Extensions.InstallationViews.Manager
{
	public class IDManager
	{
		static readonly ThreadSafeDictionary<int, bool> m_ids;

		static IDManager()
		{
			m_ids = new ThreadSafeDictionary<int, bool>();
		}

		public static void Reset()
		{
			m_ids.Clear();
		}

		public static int GetNextId()
		{
			using var locker = m_ids.Lock.CreateUpgradeableReadToken();
			locker.Acquire();

			// The search starts at count + 1 and moves up past taken ids; for example, keys
			// {1,2,5} give count 3, so it starts at 4, finds it free and returns 4.
			var id = m_ids.Keys.Count + 1;

			while (m_ids.ContainsKey(id))
			{
				id++;
			}

			m_ids[id] = true;

			return id;
		}

		public static void Ensure(int id)
		{
			m_ids[id] = true;
		}
	}
}
