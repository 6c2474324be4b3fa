// Stand-in for Curvy (CurvySpline, CurvySplineGroup, CurvySplineSegment, SplineWalker, FluffyUnderware.Curvy.FollowSpline): a Catmull-Rom spline through its control points, TF running 0..1 evenly by distance.
using System.Collections.Generic;
using UnityEngine;

public enum CurvyClamping { Clamp, Loop, PingPong }

// 样条的几何：在世界空间里取样成折线，TF = 距离 / 全长
public abstract class CurvySplineBase : MonoBehaviour
{
	bool initialized;
	Vector3[] measured;
	float[] dist;

	void Awake() { initialized = true; }

	public bool IsInitialized { get { return initialized; } }
	public Transform Transform { get { return transform; } }

	// 世界空间的取样点（首末为第一个和最后一个控制点）
	internal abstract Vector3[] Samples();

	Vector3[] Geometry(out float[] d)
	{
		Vector3[] pts = Samples();
		if (!ReferenceEquals(pts, measured)) {
			float[] nd = new float[pts.Length];
			for (int i = 1; i < pts.Length; i++) nd[i] = nd[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
			measured = pts;
			dist = nd;
		}
		d = dist;
		return pts;
	}

	public float Length { get { float[] d; Geometry(out d); return d.Length == 0 ? 0f : d[d.Length - 1]; } }

	/// <summary>
	/// TF maps straight onto distance here, so equal TF steps cover equal lengths. In Curvy, TF is
	/// shared out evenly per segment rather than by length, so the two disagree wherever segments
	/// differ in length.
	/// </summary>
	public float TFToDistance(float tf) { return Mathf.Clamp01(tf) * Length; }

	// 距离 d 落在第 i 段（pts[i]..pts[i+1]）的 u 处
	int Locate(float tf, out float u, out Vector3[] pts)
	{
		float[] d;
		pts = Geometry(out d);
		u = 0f;
		if (pts.Length < 2) return -1;
		float at = Mathf.Clamp01(tf) * d[d.Length - 1];
		int i = 0;
		while (i < pts.Length - 2 && (at > d[i + 1] || d[i + 1] == d[i])) i++;
		u = d[i + 1] > d[i] ? Mathf.Clamp01((at - d[i]) / (d[i + 1] - d[i])) : 0f;
		return i;
	}

	public Vector3 Interpolate(float tf)
	{
		float u;
		Vector3[] pts;
		int i = Locate(tf, out u, out pts);
		if (i < 0) return pts.Length == 1 ? pts[0] : transform.position;
		return pts[i] + (pts[i + 1] - pts[i]) * u;
	}

	public Vector3 GetTangent(float tf)
	{
		float u;
		Vector3[] pts;
		int i = Locate(tf, out u, out pts);
		if (i < 0) return transform.forward;
		for (int k = i; k < pts.Length - 1; k++) if (pts[k + 1] != pts[k]) return (pts[k + 1] - pts[k]).normalized;
		for (int k = i; k > 0; k--) if (pts[k] != pts[k - 1]) return (pts[k] - pts[k - 1]).normalized;
		return transform.forward;
	}

	/// <summary>
	/// Up is always world up here, unlike Curvy, where a spline's orientation can follow its own up
	/// vectors.
	/// </summary>
	public Quaternion GetOrientationFast(float tf) { return Quaternion.LookRotation(GetTangent(tf), Vector3.up); }

	public float GetNearestPointTF(Vector3 p)
	{
		float[] d;
		Vector3[] pts = Geometry(out d);
		float total = d.Length == 0 ? 0f : d[d.Length - 1];
		if (total <= 0f) return 0f;
		float best = float.MaxValue, bestDist = 0f;
		for (int i = 0; i + 1 < pts.Length; i++) {
			Vector3 seg = pts[i + 1] - pts[i];
			float len2 = seg.sqrMagnitude, u = len2 > 0f ? Mathf.Clamp01(Vector3.Dot(p - pts[i], seg) / len2) : 0f;
			float sq = (pts[i] + seg * u - p).sqrMagnitude;
			if (sq < best) { best = sq; bestDist = d[i] + (d[i + 1] - d[i]) * u; }
		}
		return bestDist / total;
	}

	// 沿样条走 distance（direction 的符号定方向）；PingPong 到头时折返并翻转 direction
	public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping)
	{
		float len = Length;
		int dir = direction < 0 ? -1 : 1;
		float d = TFToDistance(tf) + distance * dir;
		if (len <= 0f) d = 0f;
		else if (clamping == CurvyClamping.Clamp) d = Mathf.Clamp(d, 0f, len);
		else if (clamping == CurvyClamping.Loop) d = Mathf.Repeat(d, len);
		else {
			while (d > len || d < 0f) {
				if (d > len) { d = 2f * len - d; dir = -1; }
				else { d = -d; dir = 1; }
			}
		}
		direction = dir;
		tf = len > 0f ? d / len : 0f;
		return Interpolate(tf);
	}
}

public class CurvySpline : CurvySplineBase
{
	/// <summary>
	/// Every segment here is a Catmull-Rom curve cut into 16 straight pieces, whereas Curvy also
	/// lets a spline use other interpolations such as linear or Bezier.
	/// </summary>
	const int Steps = 16;
	Vector3[] knots = new Vector3[0];
	Vector3[] samples = new Vector3[0];

	// 控制点：子物体上的 CurvySplineSegment，按子物体顺序
	public List<CurvySplineSegment> ControlPoints {
		get {
			List<CurvySplineSegment> cps = new List<CurvySplineSegment>();
			for (int i = 0; i < transform.childCount; i++) {
				CurvySplineSegment cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
				if (cp != null) cps.Add(cp);
			}
			return cps;
		}
	}

	// 每段的起点控制点（最后一个控制点不起新段）
	public List<CurvySplineSegment> Segments {
		get {
			List<CurvySplineSegment> cps = ControlPoints;
			if (cps.Count > 0) cps.RemoveAt(cps.Count - 1);
			return cps;
		}
	}

	public int Count { get { return Segments.Count; } }

	public CurvySplineSegment FirstVisibleControlPoint { get { List<CurvySplineSegment> cps = ControlPoints; return cps.Count > 0 ? cps[0] : null; } }

	/// <summary>
	/// All three flags are ignored here, unlike Curvy. The call only drops the cached knots and
	/// samples, so the next query samples the spline again.
	/// </summary>
	public void RefreshImmediately(bool refreshLength, bool refreshOrientation, bool skipIfInitialized) { knots = new Vector3[0]; samples = new Vector3[0]; }

	// 控制点动过才重新取样
	internal override Vector3[] Samples()
	{
		List<CurvySplineSegment> cps = ControlPoints;
		bool same = cps.Count == knots.Length && cps.Count > 0;
		for (int i = 0; same && i < cps.Count; i++) same = cps[i].Position == knots[i];
		if (same) return samples;
		Vector3[] k = new Vector3[cps.Count];
		for (int i = 0; i < k.Length; i++) k[i] = cps[i].Position;
		List<Vector3> pts = new List<Vector3>();
		if (k.Length > 0) pts.Add(k[0]);
		for (int i = 0; i + 1 < k.Length; i++) {
			Vector3 p0 = k[i > 0 ? i - 1 : i], p3 = k[i + 2 < k.Length ? i + 2 : i + 1];
			for (int s = 1; s <= Steps; s++) pts.Add(CatmullRom(p0, k[i], k[i + 1], p3, (float)s / Steps));
		}
		knots = k;
		samples = pts.ToArray();
		return samples;
	}

	static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
	{
		float u2 = u * u, u3 = u2 * u;
		return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
	}
}

public class CurvySplineSegment : MonoBehaviour
{
	public Vector3 Position { get { return transform.position; } }
}

// 几条样条首尾相接当作一条
public class CurvySplineGroup : CurvySplineBase
{
	public List<CurvySpline> Splines = new List<CurvySpline>();
	Vector3[][] parts = new Vector3[0][];
	Vector3[] joined = new Vector3[0];

	public CurvySpline this[int index] { get { return Splines[index]; } }
	public int Count { get { return Splines.Count; } }

	internal override Vector3[] Samples()
	{
		List<Vector3[]> now = new List<Vector3[]>();
		foreach (CurvySpline s in Splines) if (s != null) now.Add(s.Samples());
		bool same = now.Count == parts.Length;
		for (int i = 0; same && i < now.Count; i++) same = ReferenceEquals(now[i], parts[i]);
		if (same) return joined;
		List<Vector3> pts = new List<Vector3>();
		foreach (Vector3[] part in now)
			foreach (Vector3 p in part) if (pts.Count == 0 || pts[pts.Count - 1] != p) pts.Add(p);
		parts = now.ToArray();
		joined = pts.ToArray();
		return joined;
	}
}

// 让自己的物体沿样条按 Speed（每秒距离）移动
public class SplineWalker : MonoBehaviour
{
	public CurvySplineBase Spline;
	public float TF;
	public float Speed;
	public CurvyClamping Clamping = CurvyClamping.Loop;
	int dir = 1;

	void Update()
	{
		if (Spline == null || !Spline.IsInitialized) return;
		transform.position = Spline.MoveBy(ref TF, ref dir, Speed * Time.deltaTime, Clamping);
		transform.rotation = Spline.GetOrientationFast(TF);
	}
}

namespace FluffyUnderware.Curvy
{
	public class FollowSpline : SplineWalker { }
}
