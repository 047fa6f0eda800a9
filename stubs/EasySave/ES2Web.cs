// Stand-in for Easy Save's ES2Web: Upload posts the data as text to the URL with WWW's client (mapped to
// the game's stand-in server like WWW; the engine waits for the reply as for a WWW) and reports an HTTP
// failure through isError/errorCode/error.
using System;
using System.Collections;
using System.Globalization;
using System.Net.Http;
using System.Text;
using UnityEngine;

public class ES2Web
{
	readonly string url;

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
		var post = WWW.client.PostAsync(WWW.MapUrl(url), content);
		yield return post;
		if (post.IsFaulted)
		{
			isError = true;
			errorCode = "0";
			error = post.Exception.GetBaseException().Message;
		}
		else if (!post.Result.IsSuccessStatusCode)
		{
			isError = true;
			errorCode = ((int)post.Result.StatusCode).ToString();
			error = post.Result.ReasonPhrase;
		}
	}
}
