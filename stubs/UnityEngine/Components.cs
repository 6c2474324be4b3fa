// Stand-in for Unity's engine components: colliders, renderers, Animator, audio, Camera, particles and the assets they hold (blank: no art or sound is here).
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal abstract Bounds LocalBounds();

		// 射线与碰撞体（在它自己的局部空间里当作盒子）的交点
		internal bool Raycast(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Bounds b = LocalBounds();
			Vector3 o = transform.InverseTransformPoint(origin), d = transform.InverseTransformPoint(origin + dir) - o;
			float tMin = 0f, tMax = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-8f) {
					if (o[i] < b.min[i] || o[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > tMin) tMin = t1;
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			float distance = tMin * dir.magnitude;
			if (distance > maxDistance) return false;
			hit.point = origin + dir.normalized * distance;
			hit.distance = distance;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(Vector3.zero, size); }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// A sphere is hit-tested as its enclosing cube of side 2 × radius, unlike Unity, where a
		/// SphereCollider is a true sphere, so rays that pass near its corners count as hits here.
		/// </summary>
		internal override Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one * radius * 2f); }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { name = "Material"; }
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material material_;
		public Material material {
			get { return material_ ?? (material_ = new Material()); }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3>();
		public int positionCount { set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
		/// <summary>
		/// An index past the end grows the line to index + 1 points, filling the gap with zeros,
		/// unlike Unity, which rejects an out-of-range index.
		/// </summary>
		public void SetPosition(int index, Vector3 position) { if (index >= points.Count) positionCount = index + 1; points[index] = position; }
	}

	public class ParticleSystem : Component
	{
		// 没有粒子可放：播完即止
		public bool IsAlive(bool withChildren) { return false; }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash, fullPathHash, shortNameHash;
		public bool IsName(string name) { return Animator.StringToHash(name) == fullPathHash || Animator.StringToHash(name) == shortNameHash; }
	}

	// 没有动画片段：记下状态和参数，状态由 Play/CrossFade 切换
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> parameters = new Dictionary<int, object>();
		int state;
		float stateTime;
		public float speed = 1f;
		// 动画片段上的事件（场景的动画控制器里才有）：触发器进入的片段放到 time 秒时按名字给本物体发消息；状态再变就不发了
		readonly List<KeyValuePair<int, KeyValuePair<float, string>>> clipEvents = new List<KeyValuePair<int, KeyValuePair<float, string>>>();
		int plays;

		/// <summary>Host hook, standing in for an animation clip's event: the clip that trigger starts calls functionName on this object after time seconds.</summary>
		public void AddClipEvent(string trigger, float time, string functionName)
		{
			clipEvents.Add(new KeyValuePair<int, KeyValuePair<float, string>>(StringToHash(trigger), new KeyValuePair<float, string>(time, functionName)));
		}
		void StartClip(int trigger)
		{
			int play = ++plays;
			foreach (KeyValuePair<int, KeyValuePair<float, string>> e in clipEvents) {
				if (e.Key != trigger) continue;
				string function = e.Value.Value;
				Player.Delay(e.Value.Key, () => { if (play == plays && isActiveAndEnabled) gameObject.SendMessage(function, SendMessageOptions.DontRequireReceiver); });
			}
		}

		// 一次性的片段（场景的动画控制器里才有长度）：放完回到进入前的状态
		readonly Dictionary<int, float> clipLengths = new Dictionary<int, float>();
		int back;

		/// <summary>Host hook, standing in for a one-shot clip of the controller: after length seconds the state returns to the one it left.</summary>
		public void AddClipLength(string stateName, float length) { clipLengths[StringToHash(stateName)] = length; }

		public static int StringToHash(string name)
		{
			unchecked {
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void Play(string stateName) { Play(StringToHash(stateName)); }
		public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
		/// <summary>
		/// Layer is ignored, and normalizedTime is taken as seconds already played, whereas Unity
		/// reads it as a fraction of the state's length.
		/// </summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			if (!clipLengths.ContainsKey(state)) back = state;
			state = stateNameHash;
			stateTime = Time.time - normalizedTime;
			plays++;
		}
		/// <summary>
		/// Duration is ignored and the state switches at once, unlike Unity, which blends into it
		/// over that time.
		/// </summary>
		public void CrossFade(int stateNameHash, float duration) { Play(stateNameHash); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length;
			if (clipLengths.TryGetValue(state, out length) && (Time.time - stateTime) * speed >= length) Play(back);
			return new AnimatorStateInfo { nameHash = state, fullPathHash = state, shortNameHash = state };
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { parameters[id] = true; StartClip(id); }
		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(StringToHash(name), out v) && (bool)v; }
		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }
		public void Rebind() { parameters.Clear(); state = 0; stateTime = Time.time; }
		public void SetInteger(string name, int value) { parameters[StringToHash(name)] = value; }
	}

	public class AnimationCurve
	{
		readonly Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Interpolates linearly between neighbouring keys, unlike Unity, which follows each key's
		/// tangents, so curves match Unity only at the keys themselves.
		/// </summary>
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
			return keys[keys.Length - 1].value;
		}
	}

	public struct Keyframe
	{
		public float time, value;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	// 不出声：只记下播放的片段和进度
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing;
		float startedAt;

		public bool isPlaying { get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); } }
		public float time { get { return !playing || clip == null ? 0f : loop ? (Time.time - startedAt) % clip.length : Mathf.Min(Time.time - startedAt, clip.length); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Stop() { playing = false; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main {
			get {
				foreach (GameObject go in Player.objects.ToArray())
					if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponents<Camera>().Length > 0) return go.GetComponents<Camera>()[0];
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		readonly string text_;
		public TextAsset(string text) { text_ = text; }
		public string text { get { return text_; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text_); } }
	}
}
