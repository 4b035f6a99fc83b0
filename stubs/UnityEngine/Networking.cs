// Stand-in for Unity's WWW and WWWForm: real HTTP through HttpClient; yield on it until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public sealed class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
		readonly Task task;
		byte[] body;
		string errorText;
		bool finished, disposed;
		public string url { get; private set; }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Engine.PendingRequests++;
			HttpRequestMessage req = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null) req.Content = new FormUrlEncodedContent(form.fields);
			task = Run(req);
		}

		async Task Run(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage res = await client.SendAsync(req).ConfigureAwait(false))
				{
					body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!res.IsSuccessStatusCode) errorText = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (Exception e) { errorText = e.InnerException != null ? e.InnerException.Message : e.Message; }
			finally { Finish(); }
		}

		void Finish()
		{
			lock (this)
			{
				if (finished) return;
				finished = true;
				Engine.PendingRequests--;
			}
		}

		public bool isDone { get { return finished; } }
		public override bool keepWaiting { get { return !finished && !disposed; } }
		/// <summary>
		/// Fixed at 0.5 until the request ends; Unity reports the actual download progress.
		/// </summary>
		public float progress { get { return finished ? 1f : 0.5f; } }
		public string error { get { return finished ? errorText : null; } }
		public byte[] bytes { get { return finished && body != null ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public void Dispose()
		{
			if (disposed) return;
			// Only the request is marked aborted; the HTTP send keeps running, whereas Unity's WWW
			// stops it.
			disposed = true;
			if (errorText == null && !finished) errorText = "Aborted";
			Finish();
		}
	}
}
