// Stand-in for Unity's UnityWebRequest: a real HTTP GET; the standard http_proxy setting points it
// at a proxy, such as the online clock's replacement (TimeApiServer).
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public string text { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		string url;
		Task task;
		public DownloadHandler downloadHandler = new DownloadHandler();
		public bool isError { get; private set; }
		public long responseCode { get; private set; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

		public AsyncOperation Send()
		{
			task = Task.Run(async () =>
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				var handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy), Proxy = string.IsNullOrEmpty(proxy) ? null : new WebProxy(proxy) };
				try
				{
					using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
					using (var response = await client.GetAsync(url))
					{
						responseCode = (long)response.StatusCode;
						downloadHandler.text = await response.Content.ReadAsStringAsync();
					}
				}
				catch (Exception)
				{
					isError = true;
				}
			});
			return new WebRequestOperation { request = this };
		}

		/// <summary>The client and its handler are already released once the reply is read.</summary>
		public void Dispose() { }

		class WebRequestOperation : AsyncOperation
		{
			internal UnityWebRequest request;
			// The frame waits for the reply (at most the client's timeout), so a run goes the same every time.
			public override bool isDone { get { request.task.Wait(); return true; } }
		}
	}
}
