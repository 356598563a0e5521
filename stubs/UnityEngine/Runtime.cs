// Stand-in for the Unity engine's services (time, input, screen, application, preferences,
// resources, downloads, sound, attributes), written for this project from the game's calls: not
// Unity itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 1/60 s here, while Unity measures the real time since the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
	}

	public enum KeyCode { None = 0, Escape = 27, Menu = 319 }

	public static class Input {
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		/// <summary>The host presses a key for the next frame.</summary>
		public static void PressKey(KeyCode k) { down.Add(k); }

		internal static void Clear() { down.Clear(); }

		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		/// <summary>
		/// This is the same test as GetKeyDown here, while Unity's GetKey is true on every frame
		/// the key is held and GetKeyDown only on the frame it goes down.
		/// </summary>
		public static bool GetKey(KeyCode k) { return down.Contains(k); }
	}

	public static class Screen {
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;
		public static float dpi { get; set; } = 320;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WP8Player = 21 }

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Thai = 39, Unknown = 43 }

	public static class Application {
		/// <summary>
		/// This value is fixed here on any machine, while Unity reports the platform the player
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// This is always English here, while Unity reads the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string loadedLevelName { get; internal set; }

		/// <summary>The folder named by CHECKERS_DATA, else one under the user's home.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("CHECKERS_DATA");
				if(string.IsNullOrEmpty(path)) {
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".checkers");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// This only prints the address, while Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }

		public static void Quit() { Engine.quitRequested = true; }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.pendingLevel = name;
			return new AsyncOperation();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Whole numbers kept in a file of the data folder, read at first use and written by Save.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values;
		static string file;

		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Values {
			get {
				if(values == null || file != File) {
					file = File;
					values = new Dictionary<string, int>();
					if(System.IO.File.Exists(file)) {
						foreach(string line in System.IO.File.ReadAllLines(file)) {
							int tab = line.LastIndexOf('\t');
							int v;
							if(tab > 0 && int.TryParse(line.Substring(tab + 1), out v)) {
								values[line.Substring(0, tab)] = v;
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) {
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save() {
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, int> pair in Values) {
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			System.IO.File.WriteAllLines(file, lines);
		}
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public static class Resources {
		/// <summary>Reads Resources/PATH.txt beside the build output.</summary>
		public static Object Load(string path, Type type) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if(type != typeof(TextAsset) || !System.IO.File.Exists(file)) {
				return null;
			}
			return new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
		}
	}

	public class Texture : Object {
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>A download of an http(s) or file address, done in the background.</summary>
	public class WWW : YieldInstruction {
		static HttpClient client = new HttpClient();
		byte[] bytes;
		volatile bool done;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return done; } }

		public WWW(string url) {
			this.url = url;
			Task.Run(async () => {
				try {
					Uri uri = new Uri(url);
					bytes = uri.IsFile ? System.IO.File.ReadAllBytes(uri.LocalPath) : await client.GetByteArrayAsync(uri);
				} catch(Exception e) {
					error = e.Message;
				}
				done = true;
			});
		}

		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		/// <summary>The picture's size read from a PNG header; null when the data is not a PNG.</summary>
		public Texture2D texture {
			get {
				if(bytes == null || bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') {
					return null;
				}
				return new Texture2D(BigEndian(16), BigEndian(20)) { name = url };
			}
		}

		int BigEndian(int at) { return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3]; }
	}

	/// <summary>There is no sound device: a play is counted.</summary>
	public class AudioSource : Behaviour {
		public int plays;

		public void Play() { plays++; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ExecuteInEditMode : Attribute {
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored here, while Unity adds the required component to the object when the
		/// marked component is added.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute {
	}

	/// <summary>Java classes exist only on Android; the game calls them only there.</summary>
	public class AndroidJavaObject {
		public AndroidJavaObject(string className, params object[] args) {
			throw new PlatformNotSupportedException("no Java VM off Android");
		}

		public T Call<T>(string method, params object[] args) { throw new PlatformNotSupportedException(); }
		public void Call(string method, params object[] args) { throw new PlatformNotSupportedException(); }
		public T Get<T>(string field) { throw new PlatformNotSupportedException(); }
		public T GetStatic<T>(string field) { throw new PlatformNotSupportedException(); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.UI {
	public class RawImage : Behaviour {
		public Texture texture;
	}
}

// The game only names this namespace; a namespace is seen only through a type.
namespace UnityEngine.SocialPlatforms {
	enum Placeholder { }
}
