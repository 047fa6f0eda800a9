// Stand-in for TNet's server, client and lobby on loopback only: TNServerInstance listens with a real
// TcpListener on 127.0.0.1, TNManager connects with a real TcpClient, JoinChannel loads the level once
// connected. Any address other than loopback is treated as unreachable.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;

public abstract class TNLobbyClient : MonoBehaviour
{
	public static TNet.ServerList knownServers = new TNet.ServerList();
	public int remotePort;
}

public class TNUdpLobbyClient : TNLobbyClient
{
}

public class TNServerInstance : MonoBehaviour
{
	static TcpListener listener;
	static TNet.ServerList.Entry entry;
	static readonly List<TcpClient> clients = new List<TcpClient>();

	internal static bool isActive { get { return listener != null; } }

	public static bool Start(int tcpPort, int udpPort, string fileName, int lobbyPort)
	{
		Stop();
		var l = new TcpListener(IPAddress.Loopback, tcpPort);
		try { l.Start(); }
		catch (SocketException) { return false; }
		listener = l;
		Task.Run(() => Accept(l));
		var address = new IPEndPoint(IPAddress.Loopback, tcpPort);
		entry = new TNet.ServerList.Entry { externalAddress = address, internalAddress = address };
		TNLobbyClient.knownServers.list.Add(entry);
		return true;
	}

	static async Task Accept(TcpListener l)
	{
		try
		{
			while (true)
			{
				TcpClient c = await l.AcceptTcpClientAsync();
				lock (clients) clients.Add(c);
			}
		}
		catch (SocketException) { }
		catch (System.ObjectDisposedException) { }
	}

	public static void Stop()
	{
		if (listener == null) return;
		listener.Stop();
		listener = null;
		lock (clients)
		{
			foreach (TcpClient c in clients) c.Close();
			clients.Clear();
		}
		TNLobbyClient.knownServers.list.Remove(entry);
	}
}

public class TNManager : MonoBehaviour
{
	static TcpClient client;
	static Task connecting = Task.CompletedTask;

	public static string playerName { get; set; }

	// Frames run faster than real time: a connection being made is waited for (loopback answers at once).
	public static bool isConnected { get { connecting.Wait(3000); return client != null && client.Connected; } }

	public static bool isHosting { get { return TNServerInstance.isActive; } }

	public static bool StartUDP(int udpPort)
	{
		return true;
	}

	// "host" or "host:port"; the port is 5127 unless the address names one.
	public static void Connect(string address)
	{
		string host = address.Trim();
		int port = 5127;
		int colon = host.LastIndexOf(':');
		if (colon > 0 && int.TryParse(host.Substring(colon + 1), out int p))
		{
			port = p;
			host = host.Substring(0, colon);
		}
		IPAddress ip;
		if (host == "localhost") ip = IPAddress.Loopback;
		else if (!IPAddress.TryParse(host, out ip)) ip = null;
		Connect(ip == null ? null : new IPEndPoint(ip, port));
	}

	public static void Connect(IPEndPoint externalIP, IPEndPoint internalIP)
	{
		Connect(externalIP != null && IPAddress.IsLoopback(externalIP.Address) ? externalIP : internalIP);
	}

	static void Connect(IPEndPoint end)
	{
		Disconnect();
		if (end == null || !IPAddress.IsLoopback(end.Address)) return;
		var c = new TcpClient(end.AddressFamily);
		client = c;
		connecting = Task.Run(async () =>
		{
			try { await c.ConnectAsync(end); }
			catch (SocketException) { }
			catch (System.ObjectDisposedException) { }
		});
	}

	public static void Disconnect()
	{
		if (client != null) client.Close();
		client = null;
	}

	public static void JoinChannel(int channelID, string levelName)
	{
		if (isConnected) Application.LoadLevel(levelName);
	}
}
