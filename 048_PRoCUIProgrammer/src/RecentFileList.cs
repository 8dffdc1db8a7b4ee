namespace PRoC_UI_Programmer
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Most recently used files, newest first, at most a given count.
	/// </summary>
	public class RecentFileList
	{
		// paths longer than this are shortened for menus
		private const int MaxShownLength = 40;

		private readonly int m_maxCount;
		private readonly List<string> m_files = new List<string>();

		public RecentFileList(int maxCount)
		{
			m_maxCount = maxCount;
		}

		/// <summary>
		/// Puts a file at the top of the list; an empty name is no file and is not kept.
		/// </summary>
		public void SetFile(string fileName)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			m_files.Remove(fileName);
			m_files.Insert(0, fileName);
			if (m_files.Count > m_maxCount)
			{
				m_files.RemoveRange(m_maxCount, m_files.Count - m_maxCount);
			}
		}

		/// <summary>
		/// Replaces the list; the first name is the newest.
		/// </summary>
		public void SetFileList(List<string> fileList)
		{
			m_files.Clear();
			for (int i = fileList.Count - 1; i >= 0; --i)
			{
				SetFile(fileList[i]);
			}
		}

		public List<string> GetFileList()
		{
			return new List<string>(m_files);
		}

		public int GetFileCount()
		{
			return m_files.Count;
		}

		/// <summary>
		/// Names for a menu: a long path keeps its root, last folder and file name, as in
		/// c:\...\folder\file.hex.
		/// </summary>
		public List<string> GetTrancatedFileList()
		{
			List<string> names = new List<string>();
			foreach (string file in m_files)
			{
				string name = file;
				if (file.Length > MaxShownLength)
				{
					string dir = Path.GetDirectoryName(file);
					string root = Path.GetPathRoot(file);
					name = Path.Combine(root + "...", Path.Combine(Path.GetFileName(dir), Path.GetFileName(file)));
				}
				names.Add(name);
			}
			return names;
		}

		/// <summary>
		/// The last write time of each file, or a note that it is missing.
		/// </summary>
		public List<string> GetLastModifiedTime()
		{
			List<string> times = new List<string>();
			foreach (string file in m_files)
			{
				times.Add(File.Exists(file) ? "Modified: " + File.GetLastWriteTime(file).ToString() : "File not found");
			}
			return times;
		}
	}
}
