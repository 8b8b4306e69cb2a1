using System.Threading;
namespace DalroVio.Extensions;
/// <summary>
/// Owns at most one read hold on the lock. Acquire records whether the enter succeeded, and
/// Relinquish or Dispose exits only in that case, so disposing a token that failed to enter is
/// harmless.
/// </summary>
public class ReadLockToken : IDisposable
{
	private readonly ReaderWriterLockSlim m_Lock;
	private bool m_NeedsRelinquish;


	public ReadLockToken(ReaderWriterLockSlim readerWriterLock) {
		m_Lock = readerWriterLock;
		m_NeedsRelinquish = false;
	}


	/// <summary>
	/// Calling Acquire twice without a Relinquish in between leaves the first hold unreleased.
	/// </summary>
	public bool Acquire() {
		return m_NeedsRelinquish = m_Lock.EnterReadLockSafe();
	}

	public bool Relinquish() {
		if (m_NeedsRelinquish) {
			m_Lock.ExitReadLock();
			m_NeedsRelinquish = false;
			return true;
		}
		return false;
	}

	#region IDisposable Members

	public void Dispose() {
		Relinquish();
	}
	#endregion
}

/// <summary>
/// Same pattern as ReadLockToken, for the upgradeable read mode.
/// </summary>
public class UpgradeableReadLockToken : IDisposable
{
	private readonly ReaderWriterLockSlim m_Lock;
	private bool m_NeedsRelinquish;


	public UpgradeableReadLockToken(ReaderWriterLockSlim readerWriterLock) {
		m_Lock = readerWriterLock;
		m_NeedsRelinquish = false;
	}


	public bool Acquire() {
		return m_NeedsRelinquish = m_Lock.EnterUpgradeableReadLockSafe();
	}

	public bool Relinquish() {
		if (m_NeedsRelinquish) {
			m_Lock.ExitUpgradeableReadLock();
			m_NeedsRelinquish = false;
			return true;
		}
		return false;
	}

	#region IDisposable Members

	public void Dispose() {
		Relinquish();
	}
	#endregion
}

/// <summary>
/// Same pattern as ReadLockToken, for the write mode.
/// </summary>
public class WriteLockToken : IDisposable
{
	private readonly ReaderWriterLockSlim m_Lock;
	private bool m_NeedsRelinquish;


	public WriteLockToken(ReaderWriterLockSlim readerWriterLock) {
		m_Lock = readerWriterLock;
		m_NeedsRelinquish = false;
	}


	public bool Acquire() {
		return m_NeedsRelinquish = m_Lock.EnterWriteLockSafe();
	}

	public bool Relinquish() {
		if (m_NeedsRelinquish) {
			m_Lock.ExitWriteLock();
			m_NeedsRelinquish = false;
			return true;
		}
		return false;
	}

	#region IDisposable Members

	public void Dispose() {
		Relinquish();
	}
	#endregion
}

/// <summary>
/// Token factories and re-entrant enter helpers for <see cref="ReaderWriterLockSlim" />. A Safe
/// enter takes the lock only when the calling thread does not already hold it in a mode that
/// covers the request, and returns whether it took it, so nested calls on one thread neither
/// throw a recursion error nor release a hold that an outer call owns.
/// </summary>
public static class ReaderWriterLockSlimExtensions
{
	public static ReadLockToken CreateReadToken(this ReaderWriterLockSlim readerWriterLock) {
		return new ReadLockToken(readerWriterLock);
	}

	public static UpgradeableReadLockToken CreateUpgradeableReadToken(this ReaderWriterLockSlim readerWriterLock) {
		return new UpgradeableReadLockToken(readerWriterLock);
	}

	public static WriteLockToken CreateWriteToken(this ReaderWriterLockSlim readerWriterLock) {
		return new WriteLockToken(readerWriterLock);
	}

	/// <summary>
	/// Any hold of the current thread already allows reading.
	/// </summary>
	public static bool EnterReadLockSafe(this ReaderWriterLockSlim readerWriterLock) {
		if (readerWriterLock.IsReadLockHeld || readerWriterLock.IsUpgradeableReadLockHeld || readerWriterLock.IsWriteLockHeld) {
			return false;
		}
		readerWriterLock.EnterReadLock();
		return true;
	}

	/// <summary>
	/// An upgradeable or write hold already covers the request. A plain read hold cannot be
	/// upgraded, so nothing is taken then either.
	/// </summary>
	public static bool EnterUpgradeableReadLockSafe(this ReaderWriterLockSlim readerWriterLock) {
		if (readerWriterLock.IsUpgradeableReadLockHeld || readerWriterLock.IsWriteLockHeld || readerWriterLock.IsReadLockHeld) {
			return false;
		}
		readerWriterLock.EnterUpgradeableReadLock();
		return true;
	}

	/// <summary>
	/// A write hold already covers the request; from an upgradeable hold the lock is upgraded.
	/// </summary>
	public static bool EnterWriteLockSafe(this ReaderWriterLockSlim readerWriterLock) {
		if (readerWriterLock.IsWriteLockHeld) {
			return false;
		}
		readerWriterLock.EnterWriteLock();
		return true;
	}
}
