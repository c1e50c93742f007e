using System;
using System.IO;

namespace CYNEZA.Olap.UI
{
	/// <summary>
	/// An object that represents a recent file in our history object
	/// </summary>
	internal class RecentFile
	{
		private string m_filePath;

		/// <summary>
		/// Creates an instance of a RecentFile object
		/// </summary>
		/// <param name="filePath">The fully qualified patch of the file</param>
		internal RecentFile(string filePath)
		{
			m_filePath=filePath;
		}

		/// <summary>
		/// The file name without the path
		/// </summary>
		internal string FileName
		{
			get
			{
				// Only backslashes split the path, and only past index 0. "C:\data\cube.xml" gives
				// "cube.xml", while "\cube.xml" is returned whole.
				if (m_filePath.LastIndexOf("\\")>0)
				{
					return m_filePath.Substring(m_filePath.LastIndexOf("\\")+1);
				}
				return m_filePath;
			}
		}

		/// <summary>
		/// The fully qualified patch of the file
		/// </summary>
		internal string FilePath
		{
			get
			{
				return m_filePath;
			}
		}

		/// <summary>
		/// Checks whether the file actually exists (useful for long history files, show only existing ones)
		/// </summary>
		internal bool Exists
		{
			get
			{
				// The disk is checked on every read. A path naming a directory reports false.
				FileInfo test=new FileInfo(m_filePath);
				return test.Exists;
			}
		}
	}
}
