// Stand-in for Easy Save's ES2Web: Upload posts the data as text to the URL and Download gets the file there
// (Load gives its text), with WWW's client (mapped to the game's stand-in server like WWW; the engine waits
// for the reply as for a WWW); an HTTP failure shows through isError/errorCode/error.
using System;
using System.Collections;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class ES2Web
{
	readonly string url;
	string text;

	public bool isError { get; private set; }
	public string error { get; private set; }
	public string errorCode { get; private set; }

	public ES2Web(string url)
	{
		this.url = url;
	}

	public IEnumerator Upload<T>(T data)
	{
		var content = new StringContent(Convert.ToString(data, CultureInfo.InvariantCulture), Encoding.UTF8);
		return Send(WWW.client.PostAsync(WWW.MapUrl(url), content));
	}

	public IEnumerator Download() => Send(WWW.client.GetAsync(WWW.MapUrl(url)));

	public T Load<T>(string tag) => (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);

	IEnumerator Send(Task<HttpResponseMessage> request)
	{
		yield return request;
		if (request.IsFaulted)
		{
			isError = true;
			errorCode = "0";
			error = request.Exception.GetBaseException().Message;
		}
		else if (!request.Result.IsSuccessStatusCode)
		{
			isError = true;
			errorCode = ((int)request.Result.StatusCode).ToString();
			error = request.Result.ReasonPhrase;
		}
		else text = request.Result.Content.ReadAsStringAsync().Result;
	}
}
