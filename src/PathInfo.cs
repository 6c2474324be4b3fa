/*
 * Fills one path piece with pooled objects described by serialized layout lists, and later hands
 * them back. Awake collects the owning RunnerPath and the sub-splines. The Spawn coroutine places
 * backdrops, then coins, obstacles and powerups from one randomly chosen road schema, then
 * triggers, one object per frame. Each object is positioned relative to a named child root and
 * recorded per pool, and some get references wired in. Despawn or DespawnSync returns every
 * recorded object to its pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class PathInfo : MonoBehaviour 
{
    /// <summary>
    /// One placement. name picks the prefab in the pool, and pos and rot are local to the
    /// category's root transform. scale is read only for backdrops, where a zero vector means unit
    /// scale.
    /// </summary>
    [System.Serializable]
    public class PosAndRot 
    {
        public string name;
        public Vector3 pos;
        public Quaternion rot; 
        public Vector3 scale; 
    }

    /// <summary>
    /// One alternative road layout; each Spawn call uses a single schema picked at random.
    /// </summary>
    [System.Serializable]
    public class RoadSchema
    {
        public string schemaName;
        public List<PosAndRot> coinInfo;
        public List<PosAndRot> obstacleInfo;
        public List<PosAndRot> powerupInfo;
    }

    /// <summary>
    /// Every spawned instance is recorded by pool so the despawn methods can return it to the pool
    /// it came from. Coins and powerups share powerupSpawnedList_ because both come from
    /// PowerupPool.
    /// </summary>
    private List<Transform> backdropSpawnedList_ = new List<Transform>();
    private List<Transform> obstacleSpawnedList_ = new List<Transform>();
    private List<Transform> powerupSpawnedList_ = new List<Transform>();
    private List<Transform> triggerSpawnedList_ = new List<Transform>();
    private RunnerPath ownerPath_;
    /// <summary>
    /// Holds every CurvySpline under this object except ones named exactly "MainSpline"; the spline
    /// switchers are wired from this list.
    /// </summary>
    private List<CurvySpline> subSplineList_;

	public List<PosAndRot> backdropInfo;
	public List<RoadSchema> roadSchemaInfo;
	public List<PosAndRot> triggerInfo;

    /// <summary>
    /// Returns the direct child named childName, or creates an empty one at zero local position and
    /// identity rotation, so repeated spawns reuse the same roots. Returns null when root is null.
    /// </summary>
    Transform GetOrCreateChildUnderRoot(Transform root, string childName)
    {
        if (root == null) return null;
        Transform childTra = root.Find(childName);
        if (childTra == null)
        {
            GameObject childGo = new GameObject();
            childGo.name = childName;
            childTra = childGo.transform;
            childTra.parent = root;
            childTra.localPosition = Vector3.zero;
            childTra.localRotation = Quaternion.identity;
        }
        return childTra;
    }

    void Awake()
    {
        ownerPath_ = GetComponent<RunnerPath>();

        subSplineList_ = new List<CurvySpline>();
        CurvySpline[] cns = GetComponentsInChildren<CurvySpline>();
        for (int i = 0; i < cns.Length; ++i)
        {
            if (!cns[i].name.Equals("MainSpline"))
            {
                subSplineList_.Add(cns[i]);
            }
        }
    }

    IEnumerator Spawn()
    {
        SpawnPool backdropPool = PoolManager.Pools["BackdropPool"];
        SpawnPool obstaclePool = PoolManager.Pools["ObstaclePool"];
        SpawnPool powerupPool = PoolManager.Pools["PowerupPool"];
        SpawnPool triggerPool = PoolManager.Pools["TriggerPool"];

        // The lists are cleared without despawning. Despawn or DespawnSync must therefore run
        // first, or the earlier instances are no longer tracked.
        backdropSpawnedList_.Clear();
        obstacleSpawnedList_.Clear();
        powerupSpawnedList_.Clear();
        triggerSpawnedList_.Clear();

        // Spawn yields after every countPerFrame objects; with 1, a layout of 20 objects takes 20
        // frames.
        int countPerFrame = 1;

        Transform self = transform;        

        int cnt = 0;
        Transform backdropRootTrans = GetOrCreateChildUnderRoot(self, "Backdrop");
        for (int i = 0; i < backdropInfo.Count; ++i)
        {
            PosAndRot pr = backdropInfo[i];
            Transform backdropTrans = backdropPool.Spawn(pr.name);
            // A failed backdrop spawn is skipped and does not count toward the per-frame budget.
            if (backdropTrans == null)
                continue;
            // TransformPoint and the rotation product carry the stored local layout into world
            // space, so it follows the root's position and orientation.
            backdropTrans.position = backdropRootTrans.TransformPoint(pr.pos);
            backdropTrans.rotation = backdropRootTrans.rotation * pr.rot;
            if (pr.scale != Vector3.zero)
            {
                backdropTrans.localScale = pr.scale;
            }
            else
            {
                backdropTrans.localScale = Vector3.one;
            }

            backdropSpawnedList_.Add(backdropTrans);
            cnt++;
            if (cnt >= countPerFrame)
            {
                cnt = 0;
                yield return null;
            }
        }

        Transform roadRoot = GetOrCreateChildUnderRoot(self, "Road");

		// The int overload of Random.Range excludes the upper bound, giving an index from 0 to
		// Count - 1. roadSchemaInfo must hold at least one schema, or the indexing throws.
		int roadIdx = UnityEngine.Random.Range(0, roadSchemaInfo.Count);
		RoadSchema roadSchema = roadSchemaInfo[roadIdx];

        // Each schema gets its own child under Road, with Coin, Obstacle and Powerup roots beneath
        // it.
        Transform schemaTrans = GetOrCreateChildUnderRoot(roadRoot, roadSchema.schemaName);
        cnt = 0;
		Transform coinRootTrans = GetOrCreateChildUnderRoot(schemaTrans, "Coin");
		for (int i = 0; i < roadSchema.coinInfo.Count; ++i)
		{
			PosAndRot pr = roadSchema.coinInfo[i];
			// Coins always use the "P_Jinbi" prefab and do not read pr.name; they are recorded
			// with the powerups.
			Transform coinTrans = powerupPool.Spawn("P_Jinbi");
			coinTrans.position = coinRootTrans.TransformPoint(pr.pos);
			coinTrans.rotation = coinRootTrans.rotation * pr.rot;
			powerupSpawnedList_.Add(coinTrans);
			cnt++;
			if (cnt >= countPerFrame)
			{
				cnt = 0;
				yield return null;
			}
		}

		cnt = 0;
		Transform obstacleRootTrans = GetOrCreateChildUnderRoot(schemaTrans, "Obstacle");
		for (int i = 0; i < roadSchema.obstacleInfo.Count; ++i)
		{
			PosAndRot pr = roadSchema.obstacleInfo[i];
			Transform obstacleTrans = obstaclePool.Spawn(pr.name);
			obstacleTrans.position = obstacleRootTrans.TransformPoint(pr.pos);
			obstacleTrans.rotation = obstacleRootTrans.rotation * pr.rot;
			obstacleSpawnedList_.Add(obstacleTrans);

			// The name checks are substring tests chained with else, so only the first matching
			// handler runs for an obstacle.
			if (pr.name.IndexOf(GlobalRef.tantiaobanName) >= 0)
			{
				ProcessTantiaoban(obstacleTrans);
			}
			else if (pr.name.IndexOf(GlobalRef.pathMove_houzirunName) >= 0)
			{
				ProcessHouziRunTrigger(obstacleTrans);
			}
			else if (GlobalRef.ContainsPathMoveTrigger(pr.name))
			{
				ProcessPathMoveTrigger(obstacleTrans);
			}

			cnt++;
			if (cnt >= countPerFrame)
			{
				cnt = 0;
				yield return null;
			}
		}

		cnt = 0;
		Transform powerupRootTrans = GetOrCreateChildUnderRoot(schemaTrans, "Powerup");
		for (int i = 0; i < roadSchema.powerupInfo.Count; ++i)
		{
			PosAndRot pr = roadSchema.powerupInfo[i];
			Transform powerupTrans = powerupPool.Spawn(pr.name);
			powerupTrans.position = powerupRootTrans.TransformPoint(pr.pos);
			powerupTrans.rotation = powerupRootTrans.rotation * pr.rot;
			powerupSpawnedList_.Add(powerupTrans);

			cnt++;
			if (cnt >= countPerFrame)
			{
				cnt = 0;
				yield return null;
			}
		}

		cnt = 0;
		Transform triggerRootTrans = GetOrCreateChildUnderRoot(self, "Trigger");
		for (int i = 0; i < triggerInfo.Count; ++i)
		{
			PosAndRot pr = triggerInfo[i];
			Transform triggerTrans = triggerPool.Spawn(pr.name);
			triggerTrans.position = triggerRootTrans.TransformPoint(pr.pos);
			triggerTrans.rotation = triggerRootTrans.rotation * pr.rot;
			triggerSpawnedList_.Add(triggerTrans);

			// Unlike obstacles, triggers run each matching handler independently, so one name can
			// receive several.
			if (pr.name.IndexOf(GlobalRef.huaSuoEnterTriggerName) >= 0 || pr.name.IndexOf(GlobalRef.huaSuoExitTriggerName) >= 0)
			{
				// The handle is looked up as a direct child named "HuaSuoHandle" of the Backdrop
				// root.
				ProcessHuasuoTrigger(backdropRootTrans, triggerTrans);
			}

			if (pr.name.IndexOf(GlobalRef.horizontalSwitcherName) >= 0)
			{
				ProcessHorizontalSwitcherTrigger(triggerTrans);
			}

			if (pr.name.IndexOf(GlobalRef.tantiaoTriggerName) >= 0)
			{
				ProcessTantiaoban(triggerTrans);
			}

			cnt++;
			if (cnt >= countPerFrame)
			{
				cnt = 0;
				yield return null;
			}
		}
    }

    /// <summary>
    /// Items added here are returned to PowerupPool together with the coins and powerups.
    /// </summary>
    void AddItem(Transform itemTra)
    {
        powerupSpawnedList_.Add(itemTra);
    }

    /// <summary>
    /// Returns objects in the order backdrops, obstacles, powerups, triggers, waiting one frame
    /// after each. Each list is cleared once its loop ends.
    /// </summary>
    IEnumerator Despawn()
    {
        SpawnPool backdropPool = PoolManager.Pools["BackdropPool"];
        SpawnPool obstaclePool = PoolManager.Pools["ObstaclePool"];
        SpawnPool powerupPool = PoolManager.Pools["PowerupPool"];
        SpawnPool triggerPool = PoolManager.Pools["TriggerPool"];

        if (backdropSpawnedList_ != null)
        {
            for (int i = 0; i < backdropSpawnedList_.Count; ++i)
            {
                backdropPool.Despawn(backdropSpawnedList_[i]);
                yield return null;
            }
            backdropSpawnedList_.Clear();
        }

        if (obstacleSpawnedList_ != null)
        {
            for (int i = 0; i < obstacleSpawnedList_.Count; ++i)
            {
                obstaclePool.Despawn(obstacleSpawnedList_[i]);
                yield return null;
            }
            obstacleSpawnedList_.Clear();
        }

        if (powerupSpawnedList_ != null)
        {
            for (int i = 0; i < powerupSpawnedList_.Count; ++i)
            {
                powerupPool.Despawn(powerupSpawnedList_[i]);
                yield return null;
            }
            powerupSpawnedList_.Clear();
        }

        if (triggerSpawnedList_ != null)
        {
            for (int i = 0; i < triggerSpawnedList_.Count; ++i)
            {
                triggerPool.Despawn(triggerSpawnedList_[i]);
                yield return null;
            }
            triggerSpawnedList_.Clear();
        }
    }

    /// <summary>
    /// Makes the same returns as Despawn but all within this call, so every object is back in its
    /// pool when it returns.
    /// </summary>
    public void DespawnSync()
    {
        SpawnPool backdropPool = PoolManager.Pools["BackdropPool"];
        SpawnPool obstaclePool = PoolManager.Pools["ObstaclePool"];
        SpawnPool powerupPool = PoolManager.Pools["PowerupPool"];
        SpawnPool triggerPool = PoolManager.Pools["TriggerPool"];

        if (backdropSpawnedList_ != null)
        {
            for (int i = 0; i < backdropSpawnedList_.Count; ++i)
            {
                backdropPool.Despawn(backdropSpawnedList_[i]);
            }
            backdropSpawnedList_.Clear();
        }

        if (obstacleSpawnedList_ != null)
        {
            for (int i = 0; i < obstacleSpawnedList_.Count; ++i)
            {
                obstaclePool.Despawn(obstacleSpawnedList_[i]);
            }
            obstacleSpawnedList_.Clear();
        }

        if (powerupSpawnedList_ != null)
        {
            for (int i = 0; i < powerupSpawnedList_.Count; ++i)
            {
                powerupPool.Despawn(powerupSpawnedList_[i]);
            }
            powerupSpawnedList_.Clear();
        }

        if (triggerSpawnedList_ != null)
        {
            for (int i = 0; i < triggerSpawnedList_.Count; ++i)
            {
                triggerPool.Despawn(triggerSpawnedList_[i]);
            }
            triggerSpawnedList_.Clear();
        }
    }

    /// <summary>
    /// Awake must have run first, since the spline list and owner path it fills are read while
    /// spawning.
    /// </summary>
    public void StartToSpawn()
    {
        StartCoroutine(Spawn());
    }

	/// <summary>
	/// Gives the VerticalSplineSwitcher under t the sub-spline whose first visible control point
	/// lies within 1 unit of t, comparing sqrMagnitude to 1.0. A point 0.8 away (0.64) matches; one
	/// 1.2 away (1.44) does not. When several match, the last in the list wins. With none,
	/// verticalSpline keeps its old value.
	/// </summary>
	private void ProcessTantiaoban(Transform t)
	{
		if (t == null)
			return;
		VerticalSplineSwitcher vss = t.GetComponentInChildren<VerticalSplineSwitcher>();
		if (vss != null)
		{
			float minDelta = 1.0f;
			Vector3 myWorldPos = t.position;
			for (int i = 0; i < subSplineList_.Count; ++i)
			{
				Vector3 p = subSplineList_[i].FirstVisibleControlPoint.Position;
				if ((p - myWorldPos).sqrMagnitude < minDelta)
				{
					vss.verticalSpline = subSplineList_[i];
				}
			}
		}		
	}

    /// <summary>
    /// Lets the HouziRunTrigger under t refer back to this path's RunnerPath.
    /// </summary>
    private void ProcessHouziRunTrigger(Transform t)
    {
        if (t == null)
            return;
        HouziRunTrigger hrt = t.GetComponentInChildren<HouziRunTrigger>();
        if (hrt != null)
        {
            hrt.ownerPath = ownerPath_;
        }
    }

    private void ProcessPathMoveTrigger(Transform t)
    {
        if (t == null)
            return;
        PathMoveTrigger pmt = t.GetComponentInChildren<PathMoveTrigger>();
        if (pmt != null)
        {
            pmt.ownerPath = ownerPath_;
        }
    }

    private void ProcessHuasuoTrigger(Transform backdropRootTrans, Transform t)
    {
        if (backdropRootTrans == null || t == null)
            return;
        HuasuoTrigger ht = t.GetComponent<HuasuoTrigger>();
        if (ht != null)
        {
            Transform handleTrans = backdropRootTrans.Find("HuaSuoHandle");
            if (handleTrans != null)
            {
                ht.huasuoHandleController = handleTrans.GetComponent<HuasuoHandleController>();
            }
        }
    }

    /// <summary>
    /// Gives the switcher the owner path's main spline, plus the sub-splines whose names contain
    /// "Left" or "Right" (case-sensitive). If several match, the last one wins, and a name
    /// containing both fills both slots.
    /// </summary>
    private void ProcessHorizontalSwitcherTrigger(Transform t)
    {
        if (t == null)
            return;
        HorizontalSplineSwitcher hss = t.GetComponentInChildren<HorizontalSplineSwitcher>();
        if (hss != null)
        {
            hss.mainSpline = ownerPath_.mainSpline;
            for (int i = 0; i < subSplineList_.Count; ++i)
            {
                if (subSplineList_[i].name.IndexOf("Left") >= 0)
                {
                    hss.leftSpline = subSplineList_[i];
                }
                if (subSplineList_[i].name.IndexOf("Right") >= 0)
                {
                    hss.rightSpline = subSplineList_[i];
                }
            }
        }
    }
}
