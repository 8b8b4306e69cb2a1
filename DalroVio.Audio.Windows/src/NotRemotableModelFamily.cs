/*
 * Provides one lazily created, shared device family with a fixed identifier and the description
 * "Not remotable", which the not-remoteable entity model reports as its family.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Windows;

public class NotRemotableModelFamily : DeviceFamily
{
	private static NotRemotableModelFamily m_istance;
	public static NotRemotableModelFamily Istance
	{
		get
		{
			return m_istance ?? (m_istance = new NotRemotableModelFamily());
		}
	}

	public NotRemotableModelFamily() : base("{E1DB1DCF-ED97-40D7-81D0-3C9C5EF5A4A8}")
	{
		base.Description = "Not remotable";
	}
}
