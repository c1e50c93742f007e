/*
 * Holds a four-part document version parsed from a comma-separated string and compares versions
 * part by part: major first, then minor, version and revision. It also keeps a four-entry
 * most-recently-used file list in the current user's registry.
 */
using System;
using Microsoft.Win32;

namespace CYNEZA.DocModel
{
	public class DocumentVersion
	{
		int m_major;
		int m_minor;
		int m_version;
		int m_revision;

		/// <summary>
		/// Expects the form "1,2,3,4". Fewer than four parts throw IndexOutOfRangeException, a
		/// non-integer part throws FormatException, and any extra parts are ignored.
		/// </summary>
		public DocumentVersion(string version)
		{
			string[] elements = version.Split(new char[] { ',' });

			m_major = int.Parse(elements[0]);
			m_minor = int.Parse(elements[1]);
            m_version = int.Parse(elements[2]);
			m_revision = int.Parse(elements[3]);
		}

		public int Major
		{
			get
			{
				return m_major;
			}
		}

		public int Minor
		{
			get
			{
				return m_minor;
			}
		}

        public int Version
        {
            get
            {
                return m_version;
            }
        }

		public int Revision
		{
			get
			{
				return m_revision;
			}
		}

		/// <summary>
		/// Decides at the first part that differs, so equal versions give false here and in
		/// GreaterThan. For example, 1,2,5,0 is less than 1,3,0,0 because the minor parts differ
		/// first.
		/// </summary>
		public bool LessThan(DocumentVersion version)
		{
			if (m_major < version.Major)
			{
				return true;
			}

			if ((m_major == version.Major) && (m_minor < version.Minor))
			{
				return true;
			}

            if ((m_major == version.Major) && (m_minor == version.Minor) && (m_version < version.Version))
			{
				return true;
			}

			if ((m_major == version.Major) && (m_minor == version.Minor) && (m_version == version.Version) && (m_revision < version.Revision))
			{
				return true;
			}

			return false;
		}

		public bool GreaterThan(DocumentVersion version)
		{
			if (m_major > version.Major)
			{
				return true;
			}

			if ((m_major == version.Major) && (m_minor > version.Minor))
			{
				return true;
			}

			if ((m_major == version.Major) && (m_minor == version.Minor) && (m_version > version.Version))
			{
				return true;
			}

			if ((m_major == version.Major) && (m_minor == version.Minor) && (m_version == version.Version) && (m_revision > version.Revision))
			{
				return true;
			}

			return false;
		}

		public void SetRecentFile(string fileName)
		{
			// No key is checked for null, so each subkey must already exist; only the last one is
			// opened for writing.
			RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software");
			RegistryKey subkey = registryKey.OpenSubKey("seldaTix Limited");
			RegistryKey authorKey = subkey.OpenSubKey("Elralia Author", true);

			string file1 = (string)authorKey.GetValue("FileName1");
			string file2 = (string)authorKey.GetValue("FileName2");
			string file3 = (string)authorKey.GetValue("FileName3");
			string file4 = (string)authorKey.GetValue("FileName4");

			// An existing entry equal to the new file, by exact case-sensitive comparison, is
			// dropped so the file is not listed twice.
			if (file1 == fileName)
			{
				file1 = null;
			}
			if (file2 == fileName)
			{
				file2 = null;
			}
			if (file3 == fileName)
			{
				file3 = null;
			}
			if (file4 == fileName)
			{
				file4 = null;
			}

			// offset counts the survivors already written, and each survivor moves to the slot one
			// past offset, so the remaining entries shift down one place in their old order.
			// Opening C from A,B,C,D writes A, B and D to slots 2–4 and C to slot 1.
			int offset = 0;
			if (file1 != null)
			{
				authorKey.SetValue("FileName2", file1);
				++offset;
			}

			if (file2 != null)
			{
				string fileName2 = "FileName1";
				switch (offset)
				{
					case 0:
						fileName2 = "FileName2";
						break;
					case 1:
						fileName2 = "FileName3";
						break;
					case 2:
						fileName2 = "FileName4";
						break;
				}

				authorKey.SetValue(fileName2, file2);
				++offset;
			}

			if (file3 != null)
			{
				string fileName3 = "FileName1";
				switch (offset)
				{
					case 0:
						fileName3 = "FileName2";
						break;
					case 1:
						fileName3 = "FileName3";
						break;
					case 2:
						fileName3 = "FileName4";
						break;
				}

				authorKey.SetValue(fileName3, file3);
				++offset;
			}

			if (file4 != null)
			{
				string fileName4 = "FileName1";
				switch (offset)
				{
					case 0:
						fileName4 = "FileName2";
						break;
					case 1:
						fileName4 = "FileName3";
						break;
					case 2:
						fileName4 = "FileName4";
						break;
				}

				// When three entries have already been written, the fourth has no slot left and is
				// dropped.
				if (offset <= 2)
				{
					authorKey.SetValue(fileName4, file4);
				}
			}

			// Written last, so the new file always takes the first slot.
			authorKey.SetValue("FileName1", fileName);
		}
	}
}
