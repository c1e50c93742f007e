/*
 * Writes an indented timing trace to application.trace beside the executable through one shared
 * instance. Callers set Trace, then Start, then wrap work in BeginTask and EndTask and mark
 * moments with SetTask. Each call writes one time-stamped line, indented by the nesting depth held
 * in m_taskID.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CYNEZA.Common.Utils
{
	public class PerformanceManager
	{
		private static PerformanceManager m_instance;
		private enum PMTask {Begin, End, Point};

		private StreamWriter m_fileStream;
		private int m_taskID;
		private bool m_trace;
		private bool m_start;

		public static PerformanceManager GetInstance() 
		{
			if (m_instance == null) 
			{
				m_instance = new PerformanceManager();
			}
			return m_instance;
		}

		/// <summary>
		/// Runs on the first GetInstance call. Any earlier trace file is deleted, and AutoFlush
		/// sends each line to the file as soon as it is written.
		/// </summary>
		private PerformanceManager()
		{
			string f;

			f = Application.ExecutablePath;
			f = f.Substring(0,f.LastIndexOf("\\") + 1);
			f = f + "application.trace";
			if (File.Exists(f))
			{
				File.Delete(f);
			}
			m_fileStream = new StreamWriter(f);
			m_fileStream.AutoFlush = true;
		}

		public bool Trace
		{
			get {return m_trace;}
			set {m_trace = value;}
		}

		/// <summary>
		/// The setter is ignored while Trace is false, so Trace has to be set first.
		/// </summary>
		public bool Start
		{
			get {return m_start;}
			set 
			{
				if (m_trace)
				{
					m_start = value;
				}
			}
		}

		public void BeginTask(string task)
		{
			if (m_trace && m_start)
			{
				m_taskID ++;
				m_fileStream.WriteLine(BuildString(task, PMTask.Begin));
			}
		}

		public void EndTask(string task)
		{
			if (m_trace && m_start)
			{
				// The line is written before the depth is decremented, so a task's END lines up
				// with its BEGIN. A top-level task has depth 1 at both points and gets two spaces
				// of indent.
				m_fileStream.WriteLine(BuildString(task, PMTask.End));
				m_taskID --;
			}
		}

		public void SetTask(string task)
		{
			if (m_trace && m_start)
			{
				m_taskID ++;
				m_fileStream.WriteLine(BuildString(task, PMTask.Point));
				m_taskID --;
			}
		}

		private string BuildString(string task, PMTask pmTask)
		{
			string s;
			int i;

			s = DateTime.Now.ToString("hh:mm:ss.fff");
			for (i = 0; i < m_taskID; i ++)
			{
				s = s + "  ";
			}

			switch (pmTask)
			{
				case PMTask.Begin: s = s + "BEGIN: "; break;
				case PMTask.End: s = s + "END:   "; break;
				case PMTask.Point: s = s + "POINT: "; break;
			}
			s = s + task;

			return s;
		}
	}
}
