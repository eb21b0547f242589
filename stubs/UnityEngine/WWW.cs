// Stands in for Unity's WWW: the web hosts aren't reachable, so a download is read from
// <DownloadDir>/<url host>/<url path> (query dropped) and completes on a later frame; with no file
// there it fails as offline (error set, text and bytes empty). DownloadDir comes from NONSTOP_DOWNLOAD_DIR.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		public static string DownloadDir { get; set; } = Environment.GetEnvironmentVariable("NONSTOP_DOWNLOAD_DIR");

		readonly string m_url;
		readonly int m_nStartFrame;
		bool m_bDone;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url)
		{
			m_url = url;
			m_nStartFrame = Time.frameCount;
		}

		public bool isDone
		{
			get
			{
				if (!m_bDone && Time.frameCount > m_nStartFrame)
					Finish();
				return m_bDone;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
		public string error { get { return m_error; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		void Finish()
		{
			m_bDone = true;
			string path = null;
			if (!string.IsNullOrEmpty(DownloadDir) && Uri.TryCreate(m_url, UriKind.Absolute, out Uri uri))
				path = Path.Combine(DownloadDir, uri.Host, uri.LocalPath.TrimStart('/'));
			if (path != null && File.Exists(path))
				m_bytes = File.ReadAllBytes(path);
			else
				m_error = "Cannot resolve destination host";
		}
	}
}
