// Stands in for the engine's UnityEngine.Networking.UnityWebRequest: the request is made with HttpClient and completes in the background.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		public enum Result
		{
			InProgress,
			Success,
			ConnectionError,
			ProtocolError
		}

		private static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

		private readonly string m_Url;

		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_IsDone;
		private AsyncOperation m_Operation;

		private UnityWebRequest(string url)
		{
			m_Url = url;
		}

		// Seconds; 0 waits for ever.
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public Result result { get; private set; } = Result.InProgress;
		public string error { get; private set; }
		public bool isDone => m_IsDone;
		public bool isNetworkError => result == Result.ConnectionError;

		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() };

		public AsyncOperation SendWebRequest()
		{
			if (m_Operation != null)
			{
				throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
			}
			m_Operation = new AsyncOperation();
			Task.Run(Send);
			return m_Operation;
		}

		private async Task Send()
		{
			using CancellationTokenSource limit = CancellationTokenSource.CreateLinkedTokenSource(m_Cancel.Token);
			if (timeout > 0) limit.CancelAfter(TimeSpan.FromSeconds(timeout));
			try
			{
				using HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, m_Url);
				using HttpResponseMessage response = await s_Client.SendAsync(request, limit.Token);
				byte[] body = await response.Content.ReadAsByteArrayAsync(limit.Token);
				downloadHandler?.SetData(body);
				if (response.IsSuccessStatusCode)
				{
					result = Result.Success;
				}
				else
				{
					result = Result.ProtocolError;
					error = "HTTP/" + response.Version.ToString(2) + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException)
			{
				result = Result.ConnectionError;
				error = m_Cancel.IsCancellationRequested ? "Request aborted" : "Request timeout";
			}
			catch (Exception e) when (e is HttpRequestException || e is InvalidOperationException || e is UriFormatException)
			{
				result = Result.ConnectionError;
				error = e.InnerException?.Message ?? e.Message;
			}
			m_IsDone = true;
			m_Operation.Complete();
		}

		public void Dispose()
		{
			m_Cancel.Cancel();
		}
	}
}
