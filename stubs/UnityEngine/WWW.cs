// Stand-in for the Unity engine: coroutine yields, WWW and WWWForm (real HTTP through HttpClient; the game's
// server hosts, *.example, go to the address in the setting GAME_SERVER_URL).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal Func<bool> wait;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WWW
	{
		internal static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		internal readonly Task task;
		public string text { get; private set; } = "";
		public string error { get; private set; }

		public WWW(string url) : this(() => client.GetAsync(MapUrl(url))) { }

		/// <summary>POSTs the form's fields in the request body.</summary>
		public WWW(string url, WWWForm form) : this(() => client.PostAsync(MapUrl(url), new FormUrlEncodedContent(form.fields))) { }

		WWW(Func<Task<HttpResponseMessage>> send)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using var r = await send();
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}

		/// <summary>A URL whose host ends in ".example" goes to GAME_SERVER_URL, keeping path and query.</summary>
		public static string MapUrl(string url)
		{
			var server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (!Uri.TryCreate(url, UriKind.Absolute, out var u) || !u.Host.EndsWith(".example") || string.IsNullOrEmpty(server)) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
	}
}
