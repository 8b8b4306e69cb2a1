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
