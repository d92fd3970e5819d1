// Stand-in for Unity's networking (WWWForm, UnityEngine.Networking.UnityWebRequest), posting over HttpClient.
// The request is sent when SendWebRequest is called and is done when it returns, so a completed handler runs when
// it is added, as Unity runs one added after completion.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<string> fields = new List<string>();

		public void AddField(string fieldName, string value) => fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));

		public byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields));
	}

	public class AsyncOperation
	{
		public event Action<AsyncOperation> completed { add => value(this); remove { } }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler { public string text; }

	public class UnityWebRequest
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		byte[] data;
		public string url;
		public string error;
		public DownloadHandler downloadHandler = new DownloadHandler();

		public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest { url = uri, data = formData.data };

		public AsyncOperation SendWebRequest()
		{
			Console.WriteLine("[UnityWebRequest] POST " + url + " " + Encoding.UTF8.GetString(data));
			try
			{
				ByteArrayContent content = new ByteArrayContent(data);
				content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				HttpResponseMessage response = client.PostAsync(url, content).Result;
				downloadHandler.text = response.Content.ReadAsStringAsync().Result;
				error = response.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
			return new AsyncOperation();
		}
	}
}
