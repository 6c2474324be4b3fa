// Stand-in for HOTween (Holoville.HOTween): tweens that change a named property or field of their target over scaled time, with eases, loops, sequences and callbacks, advanced once a frame by UnityEngine.Player.FrameUpdate.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween.Plugins.Core
{
	// 一个属性怎样从起点变到终点；状态（起点等）由 Startup 给出，属于一个 Tweener
	public abstract class ABSTweenPlugin
	{
		// 动到 Vector3 的哪几个分量（1 x，2 y，4 z）；别的值为 7
		internal virtual int Axes { get { return 7; } }
		internal virtual object Startup(object start) { return start; }
		internal abstract object Evaluate(object state, object current, float t);
	}

	// 普通终点值：float、Vector3、Quaternion（终点可写欧拉角 Vector3）、Color
	internal class PlugValue : ABSTweenPlugin
	{
		internal readonly object end;
		internal PlugValue(object end) { this.end = end; }

		internal override object Evaluate(object start, object current, float t)
		{
			if (start is float) return (float)start + (Convert.ToSingle(end) - (float)start) * t;
			if (start is Vector3) return (Vector3)start + ((Vector3)end - (Vector3)start) * t;
			if (start is Quaternion) return Quaternion.Slerp((Quaternion)start, end is Vector3 ? Quaternion.Euler((Vector3)end) : (Quaternion)end, t);
			if (start is Color) {
				Color a = (Color)start, b = (Color)end;
				return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
			}
			// Only float, Vector3, Quaternion and Color are handled, and any other type throws.
			// HOTween itself has plugins for further types such as int and Vector2.
			throw new NotSupportedException("HOTween: can't tween a " + (start == null ? "null" : start.GetType().Name));
		}
	}

	// 抖动：以起点为中心来回摆动，幅度到结束时归零
	internal class PlugShake : ABSTweenPlugin
	{
		readonly object by;
		readonly float duration, amplitude, period;
		internal PlugShake(object by, float duration, float amplitude, float period)
		{
			this.by = by;
			this.duration = duration;
			this.amplitude = amplitude;
			this.period = period > 0f ? period : duration * 0.3f;
		}

		internal override object Evaluate(object start, object current, float t)
		{
			float k = (1f - t) * (amplitude > 0f && amplitude < 1f ? Mathf.Pow(amplitude, t) : 1f) * Mathf.Sin(2f * Mathf.PI * t * duration / period);
			if (start is float) return (float)start + Convert.ToSingle(by) * k;
			if (start is Vector3) return (Vector3)start + (Vector3)by * k;
			if (start is Quaternion) return (Quaternion)start * (by is Vector3 ? Quaternion.Euler((Vector3)by * k) : Quaternion.Slerp(Quaternion.identity, (Quaternion)by, k));
			throw new NotSupportedException("HOTween: can't shake a " + (start == null ? "null" : start.GetType().Name));
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	public abstract class PlugVector3Axis : ABSTweenPlugin
	{
		readonly int axis;
		readonly float end;
		internal PlugVector3Axis(int axis, float end) { this.axis = axis; this.end = end; }
		internal override int Axes { get { return 1 << axis; } }
		internal override object Startup(object start) { return ((Vector3)start)[axis]; }
		internal override object Evaluate(object state, object current, float t)
		{
			Vector3 v = (Vector3)current;
			v[axis] = (float)state + (end - (float)state) * t;
			return v;
		}
	}
	public class PlugVector3X : PlugVector3Axis { public PlugVector3X(float p_endVal) : base(0, p_endVal) { } }
	public class PlugVector3Y : PlugVector3Axis { public PlugVector3Y(float p_endVal) : base(1, p_endVal) { } }
	public class PlugVector3Z : PlugVector3Axis { public PlugVector3Z(float p_endVal) : base(2, p_endVal) { } }

	// 终点写成欧拉角
	public class PlugQuaternion : ABSTweenPlugin
	{
		readonly Quaternion end;
		public PlugQuaternion(Vector3 p_endVal) { end = Quaternion.Euler(p_endVal); }
		internal override object Evaluate(object start, object current, float t) { return Quaternion.Slerp((Quaternion)start, end, t); }
	}

	// 路径从属性的当前值出发，经过各点（闭合则回到出发点），按距离匀速
	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] path;
		readonly PathType pathType;
		bool closed;

		public PlugVector3Path(Vector3[] p_path, PathType p_type) { path = p_path; pathType = p_type; }
		public PlugVector3Path ClosePath() { closed = true; return this; }

		class Track { public Vector3[] pts; public float[] dist; }

		internal override object Startup(object start)
		{
			List<Vector3> knots = new List<Vector3> { (Vector3)start };
			foreach (Vector3 p in path) if (p != knots[knots.Count - 1]) knots.Add(p);
			if (closed && knots.Count > 1 && knots[0] != knots[knots.Count - 1]) knots.Add(knots[0]);
			List<Vector3> pts = new List<Vector3> { knots[0] };
			int steps = pathType == PathType.Curved ? 16 : 1, n = knots.Count;
			for (int i = 0; i + 1 < n; i++) {
				Vector3 p0 = i > 0 ? knots[i - 1] : closed && n > 2 ? knots[n - 2] : knots[i];
				Vector3 p3 = i + 2 < n ? knots[i + 2] : closed && n > 2 ? knots[1] : knots[i + 1];
				for (int s = 1; s <= steps; s++) pts.Add(CatmullRom(p0, knots[i], knots[i + 1], p3, (float)s / steps));
			}
			Track tr = new Track { pts = pts.ToArray(), dist = new float[pts.Count] };
			for (int i = 1; i < tr.pts.Length; i++) tr.dist[i] = tr.dist[i - 1] + Vector3.Distance(tr.pts[i - 1], tr.pts[i]);
			return tr;
		}

		internal static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
		{
			float u2 = u * u, u3 = u2 * u;
			return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}

		internal override object Evaluate(object state, object current, float t)
		{
			Track tr = (Track)state;
			float total = tr.dist[tr.dist.Length - 1], d = Mathf.Clamp01(t) * total;
			for (int i = 1; i < tr.pts.Length; i++)
				if (d <= tr.dist[i] && tr.dist[i] > tr.dist[i - 1])
					return tr.pts[i - 1] + (tr.pts[i] - tr.pts[i - 1]) * ((d - tr.dist[i - 1]) / (tr.dist[i] - tr.dist[i - 1]));
			return tr.pts[tr.pts.Length - 1];
		}
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// Only these five of HOTween's ease types exist here. Linear falls to the default branch of
	/// Ease.
	/// </summary>
	public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseOutQuad, EaseOutCubic }
	public enum LoopType { Restart, Yoyo }
	public enum PathType { Linear, Curved }

	public interface IHOTweenComponent
	{
		bool isPaused { get; }
		void Play();
		void Pause();
		void Restart();
		void Kill();
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onUpdate, onComplete;

		public TweenParms Prop(string p_propName, object p_endValOrPlugin) { props.Add(new KeyValuePair<string, object>(p_propName, p_endValOrPlugin)); return this; }
		// 清掉原来的属性，其余参数照旧（已经建好的 Tweener 不受影响）
		public TweenParms NewProp(string p_propName, object p_endValOrPlugin) { props.Clear(); return Prop(p_propName, p_endValOrPlugin); }
		public TweenParms Ease(EaseType p_easeType) { ease = p_easeType; return this; }
		public TweenParms Loops(int p_loops) { loops = p_loops; return this; }
		public TweenParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
		public TweenParms AutoKill(bool p_active) { autoKill = p_active; return this; }
		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function) { onUpdate = p_function; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) { onComplete = p_function; return this; }
	}

	public class SequenceParms
	{
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		public SequenceParms Loops(int p_loops) { loops = p_loops; return this; }
		public SequenceParms Loops(int p_loops, LoopType p_loopType) { loops = p_loops; loopType = p_loopType; return this; }
	}

	// Tweener 和 Sequence 共有的：时间、循环、暂停、回调
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool autoKill = true;
		internal TweenDelegate.TweenCallback onUpdate, onComplete;
		internal Sequence owner;
		internal bool paused, killed, complete;
		internal int loop = -1;
		float elapsed;

		public bool isPaused { get { return paused; } }
		public void Play() { paused = false; }
		public void Pause() { paused = true; }
		public void Restart() { if (killed) return; Seek(0f); paused = false; }
		public void Kill() { killed = true; HOTween.tweens.Remove(this); }

		internal bool started { get { return loop >= 0; } }
		internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1); } }
		internal virtual bool TargetGone { get { return false; } }
		internal abstract void Apply(float time);

		internal void Advance(float dt) { if (!paused && !complete && !killed) Seek(elapsed + dt); }

		// 跳到总时间 time：跨过的上一圈先走到头，再定在这一圈里的位置
		internal void Seek(float time)
		{
			// 浮点累加的误差不让结尾晚一帧
			elapsed = time >= FullDuration - 1e-4f ? FullDuration : Mathf.Max(time, 0f);
			bool end = elapsed >= FullDuration;
			int n = end ? Math.Max(loops, 1) - 1 : duration > 0f ? (int)(elapsed / duration) : 0;
			if (started && n > loop) Apply(InLoop(loop, duration));
			Apply(InLoop(n, end ? duration : elapsed - n * duration));
			loop = n;
			if (onUpdate != null) Player.Guard(() => onUpdate());
			if (!end) { complete = false; return; }
			if (complete) return;
			complete = true;
			if (autoKill && owner == null) Kill();
			if (onComplete != null) Player.Guard(() => onComplete());
		}

		float InLoop(int n, float t) { return loopType == LoopType.Yoyo && n % 2 == 1 ? duration - t : t; }
	}

	public class Tweener : ABSTweenComponent
	{
		class Prop
		{
			public string name;
			public Func<object> get;
			public Action<object> set;
			public ABSTweenPlugin plugin;
			public object state;
		}

		readonly object target_;
		readonly List<Prop> props = new List<Prop>();
		EaseType ease;

		internal Tweener(object target, float duration, TweenParms p)
		{
			target_ = target;
			this.duration = duration;
			ease = p.ease;
			loops = p.loops;
			loopType = p.loopType;
			autoKill = p.autoKill;
			onUpdate = p.onUpdate;
			onComplete = p.onComplete;
			foreach (KeyValuePair<string, object> kv in p.props) {
				Prop prop = Bind(target, kv.Key);
				if (prop == null) { Debug.LogWarning("HOTween: " + (target == null ? "null" : target.GetType().Name) + " has no property or field '" + kv.Key + "'"); continue; }
				prop.plugin = kv.Value as ABSTweenPlugin ?? new PlugValue(kv.Value);
				props.Add(prop);
			}
		}

		public object target { get { return target_; } }

		static Prop Bind(object target, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = target == null ? null : target.GetType(); t != null; t = t.BaseType) {
				PropertyInfo pi = t.GetProperty(name, flags);
				if (pi != null && pi.CanRead && pi.CanWrite) return new Prop { name = name, get = () => pi.GetValue(target, null), set = v => pi.SetValue(target, v, null) };
				FieldInfo fi = t.GetField(name, flags);
				if (fi != null) return new Prop { name = name, get = () => fi.GetValue(target), set = v => fi.SetValue(target, v) };
			}
			return null;
		}

		internal override bool TargetGone { get { return target_ is UnityEngine.Object && (UnityEngine.Object)target_ == null; } }

		internal void Shake(float amplitude, float period)
		{
			ease = EaseType.Linear;
			foreach (Prop p in props) if (p.plugin is PlugValue) p.plugin = new PlugShake(((PlugValue)p.plugin).end, duration, amplitude, period);
		}

		internal override void Apply(float time)
		{
			if (TargetGone) return;
			if (!started) {
				if (HOTween.overwrite) HOTween.Overwrite(this);
				foreach (Prop p in props) p.state = p.plugin.Startup(p.get());
			}
			float t = duration > 0f ? HOTween.Ease(ease, Mathf.Clamp01(time / duration)) : 1f;
			foreach (Prop p in props) p.set(p.plugin.Evaluate(p.state, p.get(), t));
		}

		// 新的 Tweener 开始时，停掉同一目标上同一属性（同一分量）的旧 Tweener
		internal void Yield(Tweener newer)
		{
			foreach (Prop np in newer.props)
				props.RemoveAll(p => p.name == np.name && (p.plugin.Axes & np.plugin.Axes) != 0);
			if (props.Count == 0) Kill();
		}
		internal bool SameTarget(Tweener other) { return ReferenceEquals(target_, other.target_); }
	}

	// 依次播放加进来的 Tweener 和间隔；新建时暂停，Play 开始
	public class Sequence : ABSTweenComponent
	{
		class Item { public ABSTweenComponent tween; public float start; }
		readonly List<Item> items = new List<Item>();
		float cursor;

		public Sequence() : this(null) { }
		public Sequence(SequenceParms p_parms)
		{
			if (p_parms != null) { loops = p_parms.loops; loopType = p_parms.loopType; }
			paused = true;
			HOTween.tweens.Add(this);
		}

		public float Append(IHOTweenComponent p_twMember)
		{
			ABSTweenComponent c = (ABSTweenComponent)p_twMember;
			HOTween.tweens.Remove(c);
			c.owner = this;
			items.Add(new Item { tween = c, start = duration });
			duration += c.FullDuration;
			return duration;
		}
		public float AppendInterval(float p_duration) { duration += p_duration; return duration; }

		internal override bool TargetGone { get { return items.Exists(i => i.tween.TargetGone); } }
		internal bool Targets(object target) { return items.Exists(i => i.tween is Tweener ? ReferenceEquals(((Tweener)i.tween).target, target) : ((Sequence)i.tween).Targets(target)); }

		internal override void Apply(float time)
		{
			if (time >= cursor) {
				foreach (Item it in items) {
					float end = it.start + it.tween.FullDuration;
					if (!it.tween.killed && it.start <= time && end >= cursor && !(it.tween.complete && time >= end)) it.tween.Seek(time - it.start);
				}
			} else {
				for (int i = items.Count - 1; i >= 0; i--) {
					Item it = items[i];
					if (!it.tween.killed && it.tween.started && it.start + it.tween.FullDuration >= time) it.tween.Seek(Mathf.Max(time - it.start, 0f));
				}
			}
			cursor = time;
		}
	}

	public static class HOTween
	{
		internal static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();
		internal static bool overwrite;

		static HOTween() { Player.FrameUpdate += Update; }

		/// <summary>
		/// Only the overwrite flag is kept. The first two arguments, which set up HOTween's manager
		/// object in the library, are ignored.
		/// </summary>
		public static void Init(bool p_permanentInstance, bool p_renameInstanceToCountTweens, bool p_allowOverwriteManager) { overwrite = p_allowOverwriteManager; }

		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener t = new Tweener(p_target, p_duration, p_parms);
			tweens.Add(t);
			return t;
		}

		// 属性的值是摆动的幅度；period 是一次摆动的秒数，amplitude 是结束前摆幅衰减到的比例
		public static Tweener Shake(object p_target, float p_duration, TweenParms p_parms, float p_amplitude, float p_period)
		{
			Tweener t = To(p_target, p_duration, p_parms);
			t.Shake(p_amplitude, p_period);
			return t;
		}

		public static int Kill(object p_target)
		{
			int n = 0;
			foreach (ABSTweenComponent c in tweens.ToArray())
				if (c is Tweener ? ReferenceEquals(((Tweener)c).target, p_target) : ((Sequence)c).Targets(p_target)) { c.Kill(); n++; }
			return n;
		}

		public static int Pause()
		{
			int n = 0;
			foreach (ABSTweenComponent c in tweens) if (!c.paused) { c.paused = true; n++; }
			return n;
		}

		internal static void Overwrite(Tweener newer)
		{
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				Tweener old = c as Tweener;
				if (old != null && old != newer && old.started && !old.paused && !old.killed && old.SameTarget(newer)) old.Yield(newer);
			}
		}

		static void Update()
		{
			// Tweens here always advance by scaled Time.deltaTime once a frame. HOTween can also
			// run them in LateUpdate or FixedUpdate, or independent of the time scale.
			float dt = Time.deltaTime;
			foreach (ABSTweenComponent c in tweens.ToArray()) {
				if (c.killed) continue;
				if (c.TargetGone) { c.Kill(); continue; }
				Player.Guard(() => c.Advance(dt));
			}
		}

		internal static float Ease(EaseType ease, float t)
		{
			switch (ease) {
				case EaseType.EaseInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
				case EaseType.EaseOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
				case EaseType.EaseOutQuad: return 1f - (1f - t) * (1f - t);
				case EaseType.EaseOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				default: return t;
			}
		}
	}
}
