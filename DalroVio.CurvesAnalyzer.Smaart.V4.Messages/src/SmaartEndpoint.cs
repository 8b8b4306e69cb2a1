/*
 * Describes one analyzer instance found on the network, keyed by its remote address and port,
 * together with the local endpoint it was reached from. Its display Name is rebuilt whenever
 * Hostname changes: "host (address)" when a hostname is known, otherwise the bare address.
 */
namespace DalroVio.CurvesAnalyzer.Smaart.V4;

using Extensions;
using Models;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;

public class SmaartEndpoint
    : AnalyzerEndpoint
{
    private string m_hostname;

    public string Hostname
    {
        get => m_hostname;
        // Skips unchanged values, so PropertyChanged and the Name rebuild happen only on real
        // changes.
        private set
        {
            if (m_hostname == value)
                return;

            m_hostname = value;

            OnPropertyChanged(nameof(Hostname));
            updateName();
        }
    }
    public IPEndPoint LocalEndPoint { get; }
    public IPEndPoint RemoteEndPoint { get; }

    /// <summary>
    /// A Smaart instance answering at remoteEndPoint, reached from the local address of
    /// localEndPoint; the Id is the remote address and port.
    /// </summary>
    public SmaartEndpoint(IPEndPoint localEndPoint, IPEndPoint remoteEndPoint)
        : base(remoteEndPoint.ToString(), remoteEndPoint.Address.ToString())
    {
        LocalEndPoint = localEndPoint;
        RemoteEndPoint = remoteEndPoint;
    }

    private void updateName()
    {
        var nameBuilder = new StringBuilder();

        var hasHostname = !string.IsNullOrWhiteSpace(Hostname);
        
        if (hasHostname)
        {
            nameBuilder.Append(Hostname);
            nameBuilder.Append(" (");
        }
        
        nameBuilder.Append(RemoteEndPoint.Address);

        if (hasHostname)
        {
            nameBuilder.Append(")");
        }

        Name = nameBuilder.ToString();
    }

    /// <summary>
    /// Blocking reverse DNS lookup. On any failure Hostname becomes an empty string. Because it
    /// starts as null, this still counts as a change, so Name is rebuilt as the bare address.
    /// </summary>
    public void TryUpdateHostname()
    {
        try
        {
            var hostInfo = Dns.GetHostEntry(RemoteEndPoint.Address);

            Hostname = hostInfo.HostName;
        }
        catch (Exception)
        {
            Hostname = "";
        }
    }
}
