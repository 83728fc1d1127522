using System.Collections.Generic;
using System.IO;

namespace i_diary.INISettings
{
	/// <summary>
	/// Reads and writes an INI file of [section] lines followed by key=value lines. The file is read
	/// again on every call, so edits made outside the program apply at once; writing keeps the
	/// other sections and keys.
	/// </summary>
	public class INIFile
	{
		private string path;

		public INIFile(string iniPath)
		{
			path = iniPath;
		}

		//gives "" for a key or a file that is not there
		public string Read(string key, string section)
		{
			List<string> lines = readLines();
			int index = findKey(lines, key, section);
			return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
		}

		public void Write(string key, string value, string section)
		{
			List<string> lines = readLines();
			int index = findKey(lines, key, section);

			if (index >= 0)
			{
				lines[index] = key + "=" + value;
			}
			else
			{
				//the key is added at the end of its section, a missing section at the end of the file
				int sectionIndex = lines.FindIndex(line => line.Trim() == "[" + section + "]");
				if (sectionIndex < 0)
				{
					lines.Add("[" + section + "]");
					sectionIndex = lines.Count - 1;
				}
				int end = lines.FindIndex(sectionIndex + 1, line => line.Trim().StartsWith("["));
				lines.Insert(end < 0 ? lines.Count : end, key + "=" + value);
			}

			File.WriteAllLines(path, lines);
		}

		//a key with an empty value counts as missing
		public bool KeyExists(string key, string section)
		{
			return Read(key, section).Length > 0;
		}

		private List<string> readLines()
		{
			return File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
		}

		//the index of the key's line in the section, or -1
		private int findKey(List<string> lines, string key, string section)
		{
			string currentSection = "";
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				if (line.StartsWith("[") && line.EndsWith("]"))
				{
					currentSection = line.Substring(1, line.Length - 2);
				}
				else if (currentSection == section && line.Contains("=") && line.Substring(0, line.IndexOf('=')).Trim() == key)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
