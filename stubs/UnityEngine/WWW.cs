// Stands in for the Unity engine's WWW: a real web request (a few seconds at most), yielded in a coroutine until done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : YieldInstruction
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public static readonly List<WWW> requests = new List<WWW>();
		readonly Task<string> m_task;

		public WWW(string url)
		{
			this.url = url;
			m_task = Task.Run(() => s_client.GetStringAsync(url));
			requests.Add(this);
		}

		public string url { get; }
		public bool isDone { get { return m_task.IsCompleted; } }
		public string text { get { return m_task.IsCompletedSuccessfully ? m_task.Result : string.Empty; } }
		public string error { get { return m_task.IsFaulted || m_task.IsCanceled ? (m_task.Exception?.InnerException?.Message ?? "timed out") : null; } }
	}
}
