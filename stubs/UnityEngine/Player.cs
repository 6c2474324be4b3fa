// Stand-in for Unity's player loop: the frames at a fixed clock, the scripts' messages in Unity's order, coroutines, Invoke, Time, scene loading and Application.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// 代替 Unity 播放器：宿主程序注册场景、推进帧
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Timer> delays = new List<Timer>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool building;
		static string pendingScene;
		static AsyncOperation pendingOp;
		internal static string activeScene = "";
		static int nextId = int.MaxValue / 2;

		/// <summary>
		/// Frames here advance by this fixed step, whereas Unity measures the real length of each
		/// frame.
		/// </summary>
		public const float FrameTime = 1f / 30f;
		/// <summary>Every exception a script threw during a message, coroutine or callback.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		/// <summary>Raised once a frame after the coroutines, before LateUpdate (tweens and other libraries advance here).</summary>
		public static event Action FrameUpdate;
		/// <summary>Raised when the program asks to quit.</summary>
		public static event Action Quit;

		internal static int NewId() { return nextId++; }

		internal class Timer
		{
			public string method;
			public Action action;
			public float due;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Drops every object and timer, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
			objects.Clear();
			destroyQueue.Clear();
			delays.Clear();
			pendingScene = null;
			pendingOp = null;
			errors.Clear();
			Time.Reset();
			Input.Clear();
			Random.Reset();
		}

		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) throw new ArgumentException("Scene '" + name + "' is not registered");
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep && !go.destroyed) go.DestroyNow();
			activeScene = name;
			building = true;
			int first = objects.Count;
			try { build(); } finally { building = false; }
			foreach (GameObject go in objects.Skip(first).ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
		}

		internal static void RequestLoad(string name, AsyncOperation op) { pendingScene = name; pendingOp = op; }

		internal static void Delay(float seconds, Action action) { delays.Add(new Timer { action = action, due = Time.time + seconds }); }

		/// <summary>Runs one frame of the player.</summary>
		public static void Frame()
		{
			Time.Advance();
			foreach (MonoBehaviour b in Live()) if (!b.started && b.awoken) { b.started = true; Messages.Call(b, "Start", null); }
			// FixedUpdate runs exactly once per frame while timeScale is above zero. Unity instead
			// runs it zero or more times per frame to keep pace with Time.fixedDeltaTime.
			if (Time.timeScale > 0f) foreach (MonoBehaviour b in Live()) if (b.started) Messages.Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in Live()) if (b.started) Messages.Call(b, "Update", null);
			RunCoroutines();
			RunTimers();
			if (FrameUpdate != null) Guard(FrameUpdate);
			foreach (MonoBehaviour b in Live()) if (b.started) Messages.Call(b, "LateUpdate", null);
			foreach (Object o in destroyQueue.ToArray()) o.DestroyNow();
			destroyQueue.Clear();
			Input.EndFrame();
			if (pendingScene != null) {
				string scene = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				pendingOp = null;
				LoadScene(scene);
				if (op != null) op.Finish();
			}
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = Mathf.RoundToInt(seconds / FrameTime); i < n; i++) Frame();
		}

		public static void Guard(Action action)
		{
			try { action(); } catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>
		/// In Unity, Application.Quit ends the player. Here it only raises the Quit event, and
		/// frames keep running if the host goes on calling Frame.
		/// </summary>
		internal static void RequestQuit() { if (Quit != null) Quit(); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && go.activeInHierarchy) yield return b;
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					foreach (Coroutine c in b.routines.ToArray())
						if (!c.done && c.Ready()) Guard(c.Step);
			}
		}

		static void RunTimers()
		{
			foreach (GameObject go in objects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
					foreach (Timer t in b.invokes.ToArray()) {
						if (t.due > Time.time || !b.invokes.Contains(t)) continue;
						b.invokes.Remove(t);
						MethodCall(b, t.method);
					}
				}
			}
			foreach (Timer t in delays.ToArray()) if (t.due <= Time.time) { delays.Remove(t); Guard(t.action); }
		}

		static void MethodCall(MonoBehaviour b, string method)
		{
			if (!Messages.Call(b, method, null)) Debug.LogError("Invoke: no method " + method + " on " + b.GetType().Name);
		}

		// 物体在层级里变为激活：先 Awake（第一次），再 OnEnable
		internal static void Activate(GameObject go)
		{
			foreach (Transform t in go.transform.Tree(false).ToArray()) {
				foreach (Component c in t.gameObject.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed || !t.gameObject.activeInHierarchy) continue;
					Wake(b);
				}
			}
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake", null); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, "OnEnable", null);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform t in go.transform.Tree(true).ToArray()) {
				if (t != go.transform && !t.gameObject.activeSelf) continue;
				foreach (Component c in t.gameObject.components.ToArray()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !b.awoken || b.destroyed) continue;
					foreach (Coroutine r in b.routines.ToArray()) r.Stop();
					if (b.enabled) Messages.Call(b, "OnDisable", null);
				}
			}
		}
	}

	public static class Time
	{
		static float time_;
		public static float timeScale = 1f;

		/// <summary>
		/// deltaTime is always the fixed FrameTime times timeScale, so at timeScale 0.5 it is 1/60.
		/// Unity's deltaTime is the measured frame time, scaled.
		/// </summary>
		public static float deltaTime { get { return Player.FrameTime * timeScale; } }
		public static float time { get { return time_; } }

		internal static void Advance()
		{
			time_ += deltaTime;
		}
		internal static void Reset() { time_ = 0f; timeScale = 1f; }
	}

	public class AsyncOperation : YieldInstruction
	{
		bool done_;
		public bool isDone { get { return done_; } }
		/// <summary>
		/// progress is 0.9 from creation and becomes 1 once the load finishes at the end of a
		/// frame. Unity reports values rising from zero as the scene loads.
		/// </summary>
		public float progress { get { return done_ ? 1f : 0.9f; } }
		internal void Finish() { done_ = true; }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		public static int targetFrameRate = -1;
		/// <summary>
		/// This always reports LinuxPlayer, whereas Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		// Unity writes PlayerPrefs to disk when the application quits
		public static void Quit() { PlayerPrefs.Save(); Player.RequestQuit(); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static int width = 1280;
		public static int height = 720;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Player.RequestLoad(sceneName, null); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation();
			Player.RequestLoad(sceneName, op);
			return op;
		}
		public static Scene GetActiveScene() { return new Scene { name = Player.activeScene }; }
	}
}
