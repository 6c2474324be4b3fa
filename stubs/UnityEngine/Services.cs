// Stand-in for Unity's services: PlayerPrefs (kept in a file), Resources (from src/Resources beside the build), Input (set by the host), Physics, LayerMask, Debug, attributes, and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// 存档放在一个文件里；环境变量 PLAYER_PREFS 指定文件，没有就用当前目录下的 player.prefs
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string Path { get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "player.prefs"; } }

		static Dictionary<string, string> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path)) {
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) { return s.Replace("\\r", "\r").Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		/// <summary>Forgets what was read, so the next call reads the file that PLAYER_PREFS names now.</summary>
		public static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; int i; return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void Save() { File.WriteAllLines(Path, Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value))); }
	}

	// 数据文件从构建目录旁的 Resources/ 读；没有的预制体给空白物体
	public static class Resources
	{
		static string Root { get { return System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FindFile(string path)
		{
			string dir = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(Root, path));
			string name = System.IO.Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == name);
		}

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			string name = System.IO.Path.GetFileName(path);
			if (systemTypeInstance == typeof(TextAsset))
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
			if (systemTypeInstance == typeof(GameObject)) {
				GameObject prefab = new GameObject(name, false);
				prefab.asset = true;
				if (file != null) Build(prefab, File.ReadAllLines(file));
				return prefab;
			}
			// For any type other than TextAsset and GameObject, a new blank instance is returned
			// even when no file exists. Unity's Resources.Load returns null for a missing asset.
			Object blank = (Object)Activator.CreateInstance(systemTypeInstance);
			blank.name = name;
			return blank;
		}
		// 预制体文件：每行一个子物体路径，后面跟它带的引擎组件类名
		static void Build(GameObject prefab, string[] lines)
		{
			foreach (string line in lines) {
				string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
				Transform t = prefab.transform;
				foreach (string name in parts[0].Split('/')) {
					Transform child = t.FindChild(name);
					if (child == null) {
						child = new GameObject(name, false).transform;
						child.gameObject.asset = true;
						child.SetParent(t, false);
					}
					t = child;
				}
				foreach (string type in parts.Skip(1)) t.gameObject.AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + type, true));
			}
		}
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow }

	// 按键由宿主程序设置，每帧末清除“按下”
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static void PressKey(KeyCode key) { down.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { EndFrame(); }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		// 用户层按第一次用到的顺序从 8 号起编
		public static int NameToLayer(string layerName)
		{
			int i = names.IndexOf(layerName);
			if (i >= 0) return i;
			// An unknown name is added as a new layer, so later calls with it give the same
			// number. Unity's NameToLayer returns -1 for a name not defined in the project.
			names.Add(layerName);
			return names.Count - 1;
		}
	}

	// 射线只问场景里激活的碰撞体
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (GameObject go in Player.objects.ToArray()) {
				if (!go.activeInHierarchy || (layerMask & 1 << go.layer) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>()) {
					RaycastHit h;
					if (c.enabled && c.Raycast(origin, direction, maxDistance, out h) && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
				}
			}
			return found;
		}
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask); }
	}

	public static class Debug
	{
		public static bool quiet = Environment.GetEnvironmentVariable("UNITY_LOG") == "0";
		public static void Log(object message) { if (!quiet) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (!quiet) Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception)
		{
			Player.errors.Add(exception);
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// The type passed in is not kept. Unity adds the named component automatically when a
	/// component carrying this attribute is added.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	// 代替手机上的支付和广告：答复都按消息发给 JavaEventListener 物体
	public class AndroidJavaClass
	{
		/// <summary>What the phone's billing answers to Pay; unpaid unless a test sets it.</summary>
		public static bool payAnswersPaid;
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args)
		{
			GameObject listener = GameObject.Find("JavaEventListener");
			switch (methodName) {
				case "Pay":
					if (listener != null) listener.SendMessage(payAnswersPaid ? "PaySucceed" : "PayFailed", Convert.ToString(args[0], CultureInfo.InvariantCulture));
					break;
				case "showVideoAD":
					if (listener != null) listener.SendMessage("VideoSucceed", Convert.ToString(args[0], CultureInfo.InvariantCulture));
					break;
				case "Exit":
					Application.Quit();
					break;
				case "showInterstitialAD":
				case "reOrder":
					break;
				default:
					throw new InvalidOperationException(className + " has no method " + methodName);
			}
		}
	}
}
