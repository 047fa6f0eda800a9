/*
 * Starts local-network play: it registers itself as the static instance, opens a random UDP port,
 * and can host a server or connect to one.
 */
using UnityEngine;

/// <summary>这个TNComStart实现了局域网游戏</summary>
public class ComStartLan : MonoBehaviour {
    public static ComStartLan instance;
	public int serverTcpPort = 5127;
	// Use this for initialization
	void Start () {
		 instance = this;
		if(Application.isPlaying)
		{
			// -1 is Unity's never-sleep value, keeping the display on.
			Screen.sleepTimeout = -1;
			TNManager.StartUDP(Random.Range(10000,50000));
		}
	}
	
	// Update is called once per frame
	void Update () {	}
	
//方法
	/// <summary>启动主机层 </summary>
	public void LaunchHost()
	{
		TNServerInstance.Stop();
		int udp = Random.Range(10000,40000);
		TNUdpLobbyClient lc = GetComponent<TNUdpLobbyClient>();
		// Without a TNUdpLobbyClient on this object, the lobby port passed is 0.
		int lobbyPort = (lc != null) ? lc.remotePort : 0;
		TNServerInstance.Start(serverTcpPort, udp, "server.dat", lobbyPort);
	}
	public void AutoJoin()
	{
		// Connects to this machine's own address, joining a server on the same device.
		string adr = Network.player.ipAddress;
        TNManager.Connect(adr);
	}
	public void LaunchJoin(string adr)
	{
		TNManager.Connect(adr);
	}
	public void ConnectClient()
	{
		TNManager.Connect(Network.player.ipAddress);
	}
}
