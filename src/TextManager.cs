using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The game's texts in the system language. TextManager.translate[key] gives the text for the key
/// from the table Resources/translations_LANGUAGE (e.g. translations_French), else from the default
/// English table Resources/translations, else the key itself.
///
/// A table has one "key=value" line per text, split at the first '='. In keys and values "\n"
/// stands for a line break and "\\" for a backslash. Empty lines and lines starting with '#' are
/// skipped. A key that holds a literal backslash-n also finds the text of the key with a line break
/// there.
/// </summary>
public class TextManager {

	public static Translations translate = new Translations();

	public const string defaultTable = "translations";

	public class Translations {

		Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>();

		public string this[string key] {
			get {
				if (key == null) {
					return null;
				}
				string s;
				if (find(key, out s)) {
					return s;
				}
				// A key written with a literal "\\n" (as a label's text may be) finds the same text.
				if (key.Contains("\\n") && find(key.Replace("\\n", "\n"), out s)) {
					return s;
				}
				return key;
			}
		}

		bool find(string key, out string s) {
			return table(defaultTable + "_" + Application.systemLanguage).TryGetValue(key, out s)
				|| table(defaultTable).TryGetValue(key, out s);
		}

		Dictionary<string, string> table(string path) {
			Dictionary<string, string> t;
			if (tables.TryGetValue(path, out t)) {
				return t;
			}
			t = new Dictionary<string, string>();
			TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
			if (asset != null) {
				parse(asset.text, t);
			}
			tables[path] = t;
			return t;
		}
	}

	static void parse(string text, Dictionary<string, string> t) {
		foreach (string raw in text.Split('\n')) {
			string line = raw.TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#') {
				continue;
			}
			int eq = line.IndexOf('=');
			if (eq <= 0) {
				continue;
			}
			t[unescape(line.Substring(0, eq))] = unescape(line.Substring(eq + 1));
		}
	}

	static string unescape(string s) {
		if (s.IndexOf('\\') < 0) {
			return s;
		}
		StringBuilder b = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '\\' && i + 1 < s.Length && (s[i + 1] == 'n' || s[i + 1] == '\\')) {
				b.Append(s[i + 1] == 'n' ? '\n' : '\\');
				i++;
			} else {
				b.Append(s[i]);
			}
		}
		return b.ToString();
	}
}
