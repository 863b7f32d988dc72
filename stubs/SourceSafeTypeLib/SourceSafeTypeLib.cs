// Stand-in for the SourceSafe automation library (SourceSafeTypeLib), which these machines can't
// have. It holds only the members CodeCounter calls and keeps a database as plain files: the
// folder that holds srcsafe.ini is "$/", each subfolder is a project, and each version of a file
// is a file named "name;number;user" or "name;number;user;label" beside the others.
using System;
using System.Collections;
using System.IO;

namespace SourceSafeTypeLib
{
	public enum VSSItemType
	{
		VSSITEM_PROJECT = 0,
		VSSITEM_FILE = 1
	}

	public interface IVSSDatabase
	{
		void Open(string SrcSafeIni, string Username, string Password);
		string SrcSafeIni { get; }
		IVSSItem get_VSSItem(string Spec, bool Deleted);
	}

	public interface IVSSItem
	{
		string Name { get; }
		string Spec { get; }
		int Type { get; }
		int VersionNumber { get; }
		IEnumerable get_Items(bool IncludeDeleted);
		IEnumerable get_Versions(int iFlags);
		void Get(ref string Local, int iFlags);
	}

	public interface IVSSVersion
	{
		int VersionNumber { get; }
		string Username { get; }
		string Label { get; }
		IVSSItem VSSItem { get; }
	}

	public class VSSDatabase : IVSSDatabase
	{
		private string srcSafeIni;

		/// <summary>
		/// Username and Password are ignored here; only the existence of the file is checked. The
		/// real SourceSafe library checks the user and password against the database and fails on a
		/// wrong pair.
		/// </summary>
		public void Open(string SrcSafeIni, string Username, string Password)
		{
			if (!File.Exists(SrcSafeIni))
				throw new FileNotFoundException("No SourceSafe database at " + SrcSafeIni, SrcSafeIni);
			srcSafeIni = Path.GetFullPath(SrcSafeIni);
		}

		public string SrcSafeIni
		{
			get { return srcSafeIni; }
		}

		/// <summary>
		/// Deleted is ignored, and no item here is ever deleted. In SourceSafe, true asks for the
		/// deleted item of that spec.
		/// </summary>
		public IVSSItem get_VSSItem(string Spec, bool Deleted)
		{
			VSSItem item = new VSSItem(Path.GetDirectoryName(srcSafeIni), Spec.TrimStart('$').Trim('/'), 0);
			if (item.Type == (int)VSSItemType.VSSITEM_FILE && item.VersionNumber == 0)
				throw new FileNotFoundException("No SourceSafe item " + Spec);
			return item;
		}
	}

	internal class VSSItem : IVSSItem
	{
		private string root;
		private string relative;
		private int version;

		/// <summary>
		/// relative is the spec without "$/"; version 0 means the newest.
		/// </summary>
		public VSSItem(string root, string relative, int version)
		{
			this.root = root;
			this.relative = relative;
			this.version = version;
		}

		private string LocalPath
		{
			get { return Path.Combine(root, relative.Replace('/', Path.DirectorySeparatorChar)); }
		}

		public string Name
		{
			get { return relative.Substring(relative.LastIndexOf('/') + 1); }
		}

		public string Spec
		{
			get { return "$/" + relative; }
		}

		public int Type
		{
			get { return (int)(Directory.Exists(LocalPath) ? VSSItemType.VSSITEM_PROJECT : VSSItemType.VSSITEM_FILE); }
		}

		public int VersionNumber
		{
			get
			{
				if (version != 0)
					return version;
				ArrayList versions = (ArrayList)get_Versions(0);
				return versions.Count == 0 ? 0 : ((VSSVersion)versions[0]).VersionNumber;
			}
		}

		public IEnumerable get_Items(bool IncludeDeleted)
		{
			SortedList items = new SortedList();
			string prefix = relative.Length == 0 ? "" : relative + "/";
			foreach (string dir in Directory.GetDirectories(LocalPath))
				items[Path.GetFileName(dir)] = new VSSItem(root, prefix + Path.GetFileName(dir), 0);
			foreach (string file in Directory.GetFiles(LocalPath, "*;*"))
			{
				string name = Path.GetFileName(file).Split(';')[0];
				items[name] = new VSSItem(root, prefix + name, 0);
			}
			return new ArrayList(items.Values);
		}

		/// <summary>
		/// The versions of a file, newest first; a project has none.
		/// </summary>
		public IEnumerable get_Versions(int iFlags)
		{
			ArrayList versions = new ArrayList();
			string folder = Path.GetDirectoryName(LocalPath);
			if (Type == (int)VSSItemType.VSSITEM_FILE && Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, Name + ";*"))
				{
					string[] parts = Path.GetFileName(file).Split(';');
					VSSVersion v = new VSSVersion(new VSSItem(root, relative, int.Parse(parts[1])),
						parts[2], parts.Length > 3 ? parts[3] : "", file);
					versions.Add(v);
				}
				versions.Sort(newestFirst);
			}
			return versions;
		}

		private static readonly IComparer newestFirst = new NewestFirst();

		private class NewestFirst : IComparer
		{
			public int Compare(object x, object y)
			{
				return ((VSSVersion)y).VersionNumber.CompareTo(((VSSVersion)x).VersionNumber);
			}
		}

		/// <summary>
		/// Writes this file's version to Local, creating its folders; backslashes count as
		/// separators.
		/// </summary>
		public void Get(ref string Local, int iFlags)
		{
			// iFlags is ignored here, while SourceSafe's Get reads its flags, such as the
			// recursion and file-time options.
			Local = Local.Replace('\\', Path.DirectorySeparatorChar);
			foreach (VSSVersion v in get_Versions(0))
			{
				if (version == 0 || v.VersionNumber == version)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(Local));
					File.Copy(v.File, Local, true);
					return;
				}
			}
			throw new FileNotFoundException("No version " + version + " of " + Spec);
		}
	}

	internal class VSSVersion : IVSSVersion
	{
		private IVSSItem item;
		private string username;
		private string label;
		private string file;

		public VSSVersion(IVSSItem item, string username, string label, string file)
		{
			this.item = item;
			this.username = username;
			this.label = label;
			this.file = file;
		}

		public int VersionNumber
		{
			get { return item.VersionNumber; }
		}

		public string Username
		{
			get { return username; }
		}

		public string Label
		{
			get { return label; }
		}

		public IVSSItem VSSItem
		{
			get { return item; }
		}

		public string File
		{
			get { return file; }
		}
	}
}
