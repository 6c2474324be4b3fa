/*
 * Places a pooled track segment along a Curvy spline and tracks the runner's place on it. Start
 * waits for the main spline to initialize, then makes it current and raises IsReady. Append snaps
 * the rotation to the previous segment's exit heading and shifts the segment so its first control
 * point meets that exit. The despawn paths let PathInfo clean up first, then return the segment
 * and any scene-change obstacle to their pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class RunnerPath : MonoBehaviour {

	/// <summary>
	/// 子项Path通过此脚本在大曲线上获取子曲线
	/// </summary>
	public CurvySplineBase mainSpline;
	private Transform selfTrans_;

	public Transform SelfTransform { get { return selfTrans_; } }

	private CurvySplineBase curSpline_;
	/// <summary>
	/// 当前TF
	/// </summary>
	public float CurTF { get; set; }
	/// <summary>
	/// Converts CurTF through curSpline_, so it relies on curSpline_ having been assigned, which
	/// Start does.
	/// </summary>
	public float CurDistance { get { return curSpline_.TFToDistance(CurTF); } }
	/// <summary>
	/// 是否在副样条曲线
	/// </summary>
	public bool IsInSubSpline { get; set; }

	/// <summary>
	/// 记录当前使用的子样条曲线
	/// </summary>
	[HideInInspector]
	public CurvySplineBase prevSpline;
	[HideInInspector]
	public CurvySplineBase nextSpline;

	/// <summary>
	/// 当前动画曲线
	/// </summary>
	public AnimationCurve CurAnimationCurve { get; set; }

	private PathInfo pathInfo_;

	private static string[] _changeSceneObNames = new string[] { "O_dong_zuo", "O_dong_zhong", "O_dong_you" };

	void Awake() {
		selfTrans_ = transform;
		pathInfo_ = selfTrans_.GetComponent<PathInfo>();
	}

	IEnumerator Start() {
		IsReady = false;
		IsInSubSpline = false;
		CurAnimationCurve = null;
		// Yields one frame at a time until the main spline reports it is initialized. With no main
		// spline it proceeds at once and leaves curSpline_ null.
		while (mainSpline != null && !mainSpline.IsInitialized) {
			yield return null;
		}
		curSpline_ = mainSpline;

		IsReady = true;
		yield break;
	}

	/// <summary>
	/// 获取样条曲线的第一个Cp点的坐标
	/// </summary>
	private Vector3 GetFirstCpPos() {
		if (curSpline_ is CurvySpline) {
			return (curSpline_ as CurvySpline).ControlPoints[0].Position;
		} else if (curSpline_ is CurvySplineGroup) {
			CurvySplineGroup group = curSpline_ as CurvySplineGroup;
			CurvySpline cs = group[0];
			return cs.ControlPoints[0].Position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// 获取单条CurvySpline或者CurvySplineGroup最后一个Spline的所有ControlPoints
	/// </summary>
	private List<CurvySplineSegment> GetEndSplineCps() {
		List<CurvySplineSegment> cpList = null;
		if (curSpline_ is CurvySpline) {
			cpList = (curSpline_ as CurvySpline).ControlPoints;
		} else if (curSpline_ is CurvySplineGroup) {
			CurvySplineGroup group = curSpline_ as CurvySplineGroup;
			// For a group the exit lies on its last spline, so the control points come from index
			// group.Count - 1.
			CurvySpline cs = group[group.Count - 1];
			cpList = cs.ControlPoints;
		}
		return cpList;
	}

	/// <summary>
	/// 获取样条曲线的最后一个Cp点的坐标
	/// </summary>
	private Vector3 GetInverseFirstCpPos() {
		var cpList = GetEndSplineCps();
		return cpList[cpList.Count - 1].Position;
	}

	/// <summary>
	/// 获取样条曲线的倒数第二个Cp点的坐标
	/// </summary>
	private Vector3 GetSecondInverseCpPos() {
		var cpList = GetEndSplineCps();
		return cpList[cpList.Count - 2].Position;
	}

	private Vector3 GetOutDir() {
		// Exit heading runs from the second-to-last control point to the last one.
		return GetInverseFirstCpPos() - GetSecondInverseCpPos();
	}

	public bool IsReady { get; private set; }

	/// Getter and Setter
	public CurvySplineBase CurSpline {
		get { return curSpline_; }
		set { curSpline_ = value; }
	}

	/// <summary>
	/// 沿着path方向拼接另一个和此方向相同的path
	/// </summary>
	/// <param name="prev">上一个节点path.</param>
	public void Append(RunnerPath prev) {
		if (prev != null) {

			// Rotation is applied before GetFirstCpPos is read, so the offset uses this path's
			// rotated first control point.
			selfTrans_.rotation = prev.GetOutRotation();

			// Shifts the path by the gap between the previous exit and this first control point,
			// e.g. exit (0,0,50) and first point (0,0,2) move it +48 on z.
			selfTrans_.position = selfTrans_.position + (prev.GetOutPosition() - GetFirstCpPos());

			prevSpline = prev.mainSpline;
			prev.nextSpline = mainSpline;
		}
		if (pathInfo_ != null) {
			pathInfo_.StartToSpawn();
		}
	}

	public Quaternion GetOutRotation() {
		var outDir = GetOutDir();
		var srcDir = Vector3.forward; // 默认0度是z轴正方向

		var angle = Vector3.Angle(srcDir, outDir);
		// Vector3.Angle returns 0 to 180 with no side, so the heading snaps to 0, 90 or 180, e.g.
		// outDir (1,0,1) gives 45 and snaps to 0.
		if (angle >= 0 && angle <= 45) {
			angle = 0;
		} else if (angle > 45 && angle <= 135) {
			angle = 90;
		} else {
			angle = 180;
		}

		// Example: outDir (-1,0,0) gives 90 and cross y = 1, so 270 (facing -x); (1,0,0) gives y =
		// -1 and stays 90. The 0 and 180 snaps need no side.
		var dir = Vector3.Cross(outDir, srcDir).y;
		if (angle == 90 && Mathf.Abs(dir) > 0.01 && dir > 0) { // 0.01是为了保证网格状态足够精确
			angle += 180;
		}

		return Quaternion.Euler(new Vector3(0, angle, 0));
	}

	public Vector3 GetOutPosition() {
		var cpList = GetEndSplineCps();
		// 获取出口的坐标位置
		return cpList[cpList.Count - 1].Position;
	}

	/// <summary>
	/// 切换曲线时有变化的处理
	/// </summary>
	public void ChangeToMainSpline() {
		CurSpline = mainSpline;
		CurAnimationCurve = null;
		IsInSubSpline = false;
	}

	public void Reset() {
		IsInSubSpline = false;
		CurAnimationCurve = null;
		curSpline_ = mainSpline;
	}

	void OnDespawned() {
		// A path reused from the pool starts back on its main spline with no animation curve.
		Reset();
	}

	private Transform _changeTra;

	IEnumerator Despawn() {
		if (pathInfo_ == null)
			yield break;
		// Waits for PathInfo's own Despawn coroutine to finish before returning this path to the
		// pool.
		yield return pathInfo_.StartCoroutine("Despawn");
		var pathPool = PoolManager.Pools["PathPool"];
		if (pathPool != null && pathPool.IsSpawned(SelfTransform)) {
			pathPool.Despawn(SelfTransform);
		}
		SpawnPool ObstaclePool = PoolManager.Pools["ObstaclePool"];
		if (_changeTra != null && ObstaclePool != null && ObstaclePool.IsSpawned(_changeTra)) {
			ObstaclePool.Despawn(_changeTra);
		}
		yield break;
	}

	/// <summary>
	/// 同步消除
	/// </summary>
	public void DespawnSync() {
		if (pathInfo_ == null)
			return;
		// Same teardown as the Despawn coroutine, but it calls PathInfo.DespawnSync and does not
		// wait.
		pathInfo_.DespawnSync();
		var pathPool = PoolManager.Pools["PathPool"];
		if (pathPool != null && pathPool.IsSpawned(SelfTransform)) {
			pathPool.Despawn(SelfTransform);
		}
		SpawnPool ObstaclePool = PoolManager.Pools["ObstaclePool"];
		if (_changeTra != null && ObstaclePool != null && ObstaclePool.IsSpawned(_changeTra)) {
			ObstaclePool.Despawn(_changeTra);
		}
	}


	/// <summary>
	/// 原本在gameManager里面的生成
	/// </summary>
	public void AddChangeSceneOb() {
		SpawnPool ObstaclePool = PoolManager.Pools["ObstaclePool"];
		if (ObstaclePool != null) {
			_changeTra = ObstaclePool.Spawn(GetRandomChangeSceneName());
			// The obstacle is placed at the first child of the main spline's transform.
			_changeTra.position = mainSpline.Transform.GetChild(0).position;
		}
	}
	private string GetRandomChangeSceneName() {
		// Random.Range with int bounds excludes the maximum, so any of the three names can be
		// picked.
		return _changeSceneObNames[Random.Range(0, _changeSceneObNames.Length)];
	}
}
