/*
 * Runs the LAN screen and the Intro's multiplayer buttons through Play commands and checks the
 * lines they print. Each hosting test sets the StartLan server port to one just found free before
 * LaunchHost. It then checks the host's listing, a join by typed address or through GoChannel, and
 * the scene change that follows. The failing case joins a free port where nothing listens and
 * expects a red alert.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LanTests
	{
		/// <summary>
		/// Binding to port 0 makes the operating system pick an unused port. The listener is
		/// stopped again so the caller can bind that port or, as in NothingListeningCannotConnect,
		/// find nothing there.
		/// </summary>
		static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// The LAN screen hosting on a free port.
		static Play Hosting(out int port)
		{
			var g = new Play("StartLan");
			// The port is set on the StartLan component before LaunchHost is sent, so the server
			// starts on it.
			GameObject.Find("GUIMANAGER").GetComponent<StartLan>().serverTcpPort = port = FreePort();
			Assert.Contains("txtAlertMulti: Server started", g.Do("send LaunchHost"));
			return g;
		}

		[Fact]
		public void HostListsItselfAndAPlayerJoinsByAddress()
		{
			var g = Hosting(out int port);
			// Connect throws if nothing listens, so the test fails here before the listing is
			// checked.
			using (var probe = new TcpClient()) probe.Connect(IPAddress.Loopback, port);
			Assert.Contains("channelTXT: 127.0.0.1:" + port, g.Do("wait 3"));
			var said = g.Do("type multiClientIPInput 127.0.0.1:" + port, "send LaunchJoin");
			Assert.Contains("txtAlertMulti: Connecting...", said);
			Assert.Contains("scene: Example Chat", said);
			Assert.True(GameObject.Find("NetworkManager"));
		}

		[Fact]
		public void GoChannelJoinsTheListedServer()
		{
			var g = Hosting(out int port);
			Assert.Contains("scene: Example Chat", g.Do("wait 3", "send GoChannel"));
		}

		[Fact]
		public void NothingListeningCannotConnect()
		{
			var g = new Play("StartLan");
			var said = g.Do("type multiClientIPInput 127.0.0.1:" + FreePort(), "send LaunchJoin", "send TestConnect");
			Assert.Contains("txtAlertMulti: Cannot connect...", said);
			Assert.DoesNotContain("scene: Example Chat", said);
			Assert.Equal(Color.red, GameObject.Find("txtAlertMulti").GetComponent<tk2dTextMesh>().color);
		}

		[Fact]
		public void IntroHostsOnTheGamesPortAndJoins()
		{
			var g = new Play("Intro");
			var said = g.Do("send StartMULTI 1", "send LaunchHost", "wait 3.5");
			Assert.Contains("txtAlertMulti: Launching server..", said);
			Assert.Contains("scene: SelectCoop", said);
			Assert.Equal(4, GlobalData.DUNGEON_MODE);
			Assert.True(GameObject.Find("networkM"));
			said = g.Do("load Intro", "send StartMULTI 1", "type multiClientIPInput 127.0.0.1", "send LaunchJoin", "wait 1.5");
			Assert.Contains("txtAlertMulti: Connecting...", said);
			Assert.Contains("scene: SelectCoop", said);
		}
	}
}
