// Stand-in for the Unity engine: WWW (local files and Android jar: URLs; no network).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly int m_ReadyFrame;
		readonly byte[] m_Bytes;
		readonly string m_Path;
		AssetBundle m_Bundle;
		Texture2D m_Texture;

		public WWW(string url)
		{
			this.url = url;
			m_ReadyFrame = Time.s_FrameCount + 1;
			if (url == null)
			{
				error = "Invalid URL";
				return;
			}
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				// Any http or https URL fails with this error and sends no request, unlike Unity,
				// which downloads over the network.
				error = "Couldn't resolve host name";
				return;
			}
			m_Path = LocalPath(url);
			try
			{
				m_Bytes = File.ReadAllBytes(m_Path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				error = "Couldn't open file " + m_Path;
			}
		}

		internal static string LocalPath(string url)
		{
			if (url.StartsWith("jar:", StringComparison.OrdinalIgnoreCase))
			{
				int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
				return i < 0 ? url : Application.streamingAssetsPath + "/" + url.Substring(i + "!/assets/".Length);
			}
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				return Uri.UnescapeDataString(url.Substring("file://".Length));
			return url;
		}

		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// Completion always comes one frame after construction, unlike Unity, where it follows the
		/// actual download.
		/// </summary>
		public bool isDone { get { return Time.s_FrameCount >= m_ReadyFrame; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }

		public string text
		{
			get
			{
				if (m_Bytes == null)
					return "";
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}

		public Texture2D texture
		{
			get
			{
				if (m_Texture == null && m_Bytes != null)
				{
					m_Texture = new Texture2D(2, 2) { name = Path.GetFileName(m_Path) };
					m_Texture.LoadImage(m_Bytes);
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle == null && m_Bytes != null)
					m_Bundle = AssetBundle.FromText(Path.GetFullPath(m_Path), Encoding.UTF8.GetString(m_Bytes));
				return m_Bundle;
			}
		}
	}
}
