/*
 * Drives a LAN multiplayer menu over TNet. It can host a local server, connect to an address typed
 * into a text input or to this machine's own address, and join channel 1. Each step writes its
 * status into one shared alert text mesh, in green or red. Hosting schedules DrawServerList, which
 * stores the first discovered server in ent; GoChannel later connects through that stored entry,
 * so it depends on DrawServerList having found one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TNet;


public class StartLan : MonoBehaviour {
	
	/// <summary>
	/// TCP port that LaunchHost passes to the hosted server.
	/// </summary>
	public int serverTcpPort = 5127;
	
	public GameObject txtAlertMulti;
	public tk2dUITextInput multiClientIPInput;
	/// <summary>
	/// Seeded from GlobalData.MultiLastJoin and copied into the IP input by Start, so the field
	/// opens prefilled with that address.
	/// </summary>
	string mAddress = GlobalData.MultiLastJoin;
	string mMessage = string.Empty;
	float mAlpha = 0f;
	public GameObject Channel;
	public tk2dTextMesh channelTXT;
	/// <summary>
	/// Server chosen by DrawServerList. It stays unset until a server has been listed, and it keeps
	/// the old entry if a later listing is empty.
	/// </summary>
	ServerList.Entry ent;

	// Use this for initialization
	void Start () {
		multiClientIPInput.Text = mAddress;
		
		if (Application.isPlaying)
		{
			// Prevent the screen from going to sleep while the game is active.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// Random.Range with int bounds excludes the maximum, so the UDP port is 10000 to
			// 49999.
			TNManager.StartUDP(UnityEngine.Random.Range(10000, 50000));
		}	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void LaunchHost()
	{
		// Stops any running server instance first, so hosting again replaces the old server rather
		// than starting a second one.
		TNServerInstance.Stop();
		
		// UDP port for the hosted server, 10000 to 39999.
		int myPort = UnityEngine.Random.Range(10000,40000);
		TNUdpLobbyClient lanBroadcast = GetComponent<TNUdpLobbyClient>();
		// Without a TNUdpLobbyClient on this object, the lobby port passed on is 0.
		int lobbyServerPort = (lanBroadcast != null) ? lanBroadcast.remotePort : 0;
		TNServerInstance.Start(serverTcpPort, myPort, "server.dat", lobbyServerPort);
		
		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Server started";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		// Three seconds later the server list is read from whatever the lobby client has found by
		// then.
		Invoke("DrawServerList", 3);
	}
	
	void AutoJoin()
	{
		// Connects to this machine's own address as reported by Network.player.
		string IP = Network.player.ipAddress;
		TNManager.Connect(IP);
		
		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Connecting...";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		TNManager.JoinChannel(1, "Example Chat");
	}
	
	void LaunchJoin()
	{
		string IP = multiClientIPInput.Text;
		TNManager.Connect(IP);
		
		txtAlertMulti.SetActive(true);
		txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Connecting...";
		txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;		
		txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		
		TNManager.JoinChannel(1, "Example Chat");
	}
	
	
	void TestConnect()
	{
				
		if (!TNManager.isConnected)
		{
			txtAlertMulti.SetActive(true);
			txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Cannot connect...";
			txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.red;
			txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		}
		else
		{
			// Only dungeon mode 4 moves on into the lobby channel; in other modes a successful
			// connection shows no message.
			if(GlobalData.DUNGEON_MODE == 4)
			{
				txtAlertMulti.SetActive(true);
				txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Loading Lobby.";
				txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
				txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
				TNManager.JoinChannel(1, "Example Chat");
			}
		}
	}
	
	void Connect(){
				
		if (TNManager.isConnected)
		{
			txtAlertMulti.SetActive(true);
			txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Connecting...";
			txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.green;
			txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
			Debug.Log("ok");
		}
		
		// This check is the opposite of the one above, so exactly one of the two messages is
		// shown.
		if (!TNManager.isConnected)
		{
			txtAlertMulti.SetActive(true);
			txtAlertMulti.GetComponent<tk2dTextMesh>().text = "Cannot connect...";
			txtAlertMulti.GetComponent<tk2dTextMesh>().color = Color.red;
			txtAlertMulti.GetComponent<tk2dTextMesh>().Commit();
		}

	}
	
	void ConnectClient(){
		
		TNManager.Connect(Network.player.ipAddress);
		// isConnected is read right after Connect is called, so the log reflects only the state at
		// that moment.
		if (TNManager.isConnected)
		{
			Debug.Log("ok");
		}
		
		if(GlobalData.DUNGEON_MODE == 4)
		{
			TNManager.JoinChannel(1, "Example Chat");
		}
	}	

	void DrawServerList()
	{
		Channel.SetActive(true);
		TNet.List<ServerList.Entry> servers = TNLobbyClient.knownServers.list;
		
		// An empty list leaves ent unchanged.
		if (servers.size > 0)
		{
			ent = servers[0];
		}

		if (ent != null)
		{
			channelTXT.text = string.Empty + ent.externalAddress;
			channelTXT.Commit();
		}
	}



	void GoChannel ()
	{
		// Uses the entry stored by DrawServerList and passes both its external and internal
		// addresses to Connect.
		TNManager.Connect(ent.externalAddress, ent.internalAddress);
		TNManager.JoinChannel(1, "Example Chat");
	}
}
