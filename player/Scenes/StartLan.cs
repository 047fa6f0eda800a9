using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>LAN play: StartLan on GUIMANAGER (the screen's manager) (alert text, address input, the channel panel with the server's
		/// address), ComStartLan on an object of its own, and the network object GameOnLan keeps across loads.</summary>
		[Scene("StartLan")]
		public static void Lan()
		{
			var lan = new GameObject("GUIMANAGER").AddComponent<StartLan>();
			Field(lan, "txtAlertMulti", null, false);
			Field(lan, "multiClientIPInput");
			Field(lan, "channelTXT", Field(lan, "Channel", null, false));
			new GameObject("ComStartLan").AddComponent<ComStartLan>();
			new GameObject("NetworkManager").AddComponent<GameOnLan>();
		}
	}
}
