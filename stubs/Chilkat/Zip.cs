// Stand-in for the Chilkat zip component (ChilkatDotNet2.dll), which cannot be had here.
// Only the members that the programs call, written from their callers; the archives are real
// .zip files and the data real deflate, through System.IO.Compression.
// UnlockComponent is the component's purchase check: it answers false for every code, and every
// other call then fails. Only a test's own call to UnlockForTests may set it unlocked.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace Chilkat
{
	public class Zip
	{
		private static bool s_unlockedForTests;
		private bool m_unlocked;
		private readonly List<ZipEntry> m_entries = new List<ZipEntry>();

		/// <summary>For tests only: lets the tests' own zip steps run behind the unlock check.</summary>
		public static void UnlockForTests(bool unlocked)
		{
			s_unlockedForTests = unlocked;
		}

		public string FileName { get; set; }

		public bool UnlockComponent(string unlockCode)
		{
			m_unlocked = s_unlockedForTests;
			return m_unlocked;
		}

		public bool NewZip(string fileName)
		{
			if (!m_unlocked) return false;
			m_entries.Clear();
			FileName = fileName;
			return true;
		}

		public bool OpenZip(string fileName)
		{
			if (!m_unlocked || !File.Exists(LocalPath(fileName))) return false;
			m_entries.Clear();
			FileName = fileName;
			using (ZipArchive archive = ZipFile.OpenRead(LocalPath(fileName)))
				foreach (ZipArchiveEntry e in archive.Entries)
				{
					if (e.FullName.EndsWith("/")) continue;
					using (Stream s = e.Open())
					using (MemoryStream ms = new MemoryStream())
					{
						s.CopyTo(ms);
						m_entries.Add(new ZipEntry(e.FullName, ms.ToArray(), null, e.LastWriteTime.DateTime));
					}
				}
			return true;
		}

		public void CloseZip()
		{
			m_entries.Clear();
			FileName = null;
		}

		/// <summary>Adds the files of a folder that match a wildcard such as .\*.xml; the match ignores case, as on Windows.</summary>
		public bool AppendFiles(string pattern, bool recurse)
		{
			if (!m_unlocked) return false;
			string local = LocalPath(pattern);
			string dir = Path.GetDirectoryName(local);
			if (string.IsNullOrEmpty(dir)) dir = ".";
			Regex match = new Regex("^" + Regex.Escape(Path.GetFileName(local)).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase);
			foreach (string file in Directory.GetFiles(dir, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
				if (match.IsMatch(Path.GetFileName(file)))
					AppendFile(file, recurse ? file.Substring(dir.Length).TrimStart('/') : Path.GetFileName(file));
			return true;
		}

		public bool AppendOneFileOrDir(string path, bool saveExtraPath)
		{
			string local = LocalPath(path);
			if (!m_unlocked || !File.Exists(local)) return false;
			AppendFile(local, saveExtraPath ? local.TrimStart('/') : Path.GetFileName(local));
			return true;
		}

		public bool AppendData(string name, byte[] data)
		{
			if (!m_unlocked) return false;
			m_entries.Add(new ZipEntry(name, data, null, DateTime.Now));
			return true;
		}

		/// <summary>Adds an entry whose data is already deflated.</summary>
		public bool AppendCompressed(string name, byte[] compressed)
		{
			if (!m_unlocked) return false;
			m_entries.Add(new ZipEntry(name, null, compressed, DateTime.Now));
			return true;
		}

		public ZipEntry FirstEntry()
		{
			return GetEntryByIndex(0);
		}

		public ZipEntry GetEntryByIndex(int index)
		{
			return m_unlocked && index >= 0 && index < m_entries.Count ? m_entries[index] : null;
		}

		public bool WriteZipAndClose()
		{
			if (!m_unlocked || string.IsNullOrEmpty(FileName)) return false;
			string local = LocalPath(FileName);
			if (File.Exists(local)) File.Delete(local);
			using (ZipArchive archive = ZipFile.Open(local, ZipArchiveMode.Create))
				foreach (ZipEntry entry in m_entries)
				{
					ZipArchiveEntry e = archive.CreateEntry(entry.FileName, CompressionLevel.Optimal);
					e.LastWriteTime = entry.FileDateTime;
					using (Stream s = e.Open())
					{
						byte[] data = entry.Inflate();
						s.Write(data, 0, data.Length);
					}
				}
			CloseZip();
			return true;
		}

		/// <summary>Unpacks every entry into the folder, without the folders stored in the archive;
		/// gives the number of files unpacked, or -1 on failure.</summary>
		public int UnzipInto(string dir)
		{
			return Unpack(dir, false) ? m_entries.Count : -1;
		}

		/// <summary>Unpacks every entry into the folder, with the folders stored in the archive.</summary>
		public bool Extract(string dir)
		{
			return Unpack(dir, true);
		}

		private bool Unpack(string dir, bool withFolders)
		{
			if (!m_unlocked || FileName == null) return false;
			string root = LocalPath(dir);
			foreach (ZipEntry entry in m_entries)
			{
				string name = LocalPath(entry.FileName);
				string target = Path.Combine(root, withFolders ? name : Path.GetFileName(name));
				Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
				File.WriteAllBytes(target, entry.Inflate());
			}
			return true;
		}

		private void AppendFile(string file, string name)
		{
			m_entries.Add(new ZipEntry(name, File.ReadAllBytes(file), null, File.GetLastWriteTime(file)));
		}

		private static string LocalPath(string path)
		{
			return path.Replace('\\', Path.DirectorySeparatorChar);
		}
	}

	public class ZipEntry
	{
		private readonly byte[] m_data;
		private readonly byte[] m_compressed;

		internal ZipEntry(string fileName, byte[] data, byte[] compressed, DateTime fileDateTime)
		{
			FileName = fileName;
			m_data = data;
			m_compressed = compressed;
			FileDateTime = fileDateTime;
		}

		internal string FileName { get; private set; }

		public DateTime FileDateTime { get; set; }

		/// <summary>The entry's data, inflated.</summary>
		public byte[] Inflate()
		{
			if (m_data != null) return m_data;
			using (DeflateStream d = new DeflateStream(new MemoryStream(m_compressed), CompressionMode.Decompress))
			using (MemoryStream ms = new MemoryStream())
			{
				d.CopyTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>The entry's data, deflated.</summary>
		public byte[] Copy()
		{
			if (m_compressed != null) return m_compressed;
			using (MemoryStream ms = new MemoryStream())
			{
				using (DeflateStream d = new DeflateStream(ms, CompressionLevel.Optimal, true))
					d.Write(m_data, 0, m_data.Length);
				return ms.ToArray();
			}
		}
	}
}
