/*
 * Keeps a moving window of path segments fetched from the backdrop manager: previous, current,
 * next and, with useBuferPath, one buffered ahead. StartInit runs Init, which waits for each
 * segment's IsReady, chains the segments with Append and then sets IsReady. SpawnNewPath runs
 * NextPath, which shifts the window by one, appends the new segment after the last and despawns
 * the one that fell off. _spawnedPath lists the placed segments so the clear methods can despawn
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RunnerEngine : MonoBehaviour
{
	private List<RunnerPath> _spawnedPath = new List<RunnerPath>();

    public float initTF;
    public bool useBuferPath;
    public Vector3 initPos = new Vector3(100, 100, 100);

    public RunnerPath initPath_;
    private RunnerPath prePath_;
    private RunnerPath curPath_;
    private RunnerPath nextPath_;
    private RunnerPath bufferPath_;
    private RunnerPath toBeDespawnedPath_;
    private RunnerPath curPathBackup_;

    public void ClearSpawnedPath()
    {
        for (int i = 0; i < _spawnedPath.Count; ++i)
        {
            _spawnedPath[i].StartCoroutine("Despawn");
        }
        _spawnedPath.Clear();
    }

    public void ClearSpawnedPathSync()
    {
        for (int i = 0; i < _spawnedPath.Count; ++i)
        {
            _spawnedPath[i].DespawnSync();
        }
        _spawnedPath.Clear();
    }

    public void SetReady()
    {

    }

    /// <summary>
    /// With useBuferPath, the window pre A, cur B, next C, buffer D becomes pre B, cur C, next D,
    /// buffer E; E is appended after D and A is despawned. Without it, A B C becomes B C D, with D
    /// appended after C.
    /// </summary>
    IEnumerator NextPath()
    {
        toBeDespawnedPath_ = prePath_;
        prePath_ = curPath_;
        curPath_ = nextPath_;
        
		bool NextChange = false;
        if (useBuferPath)
        {
            nextPath_ = bufferPath_;
			// GetNextPath sets NextChange. When it is true, the newly fetched segment is marked
			// with AddChangeSceneOb below.
			bufferPath_ = GlobalRef.GetBackdropManager().GetNextPath(ref NextChange, true);
        }
        else
        {
			nextPath_ = GlobalRef.GetBackdropManager().GetNextPath(ref NextChange, true);
        }
        while (!curPath_.IsReady || !nextPath_.IsReady)
        {
            yield return null;
        }

        if (useBuferPath)
        {
            while (!bufferPath_.IsReady)
            {
                yield return null;
            }
            bufferPath_.Append(nextPath_);
            if (!_spawnedPath.Contains(bufferPath_))
            {
                _spawnedPath.Add(bufferPath_);
            }

            if (NextChange)
            {
                bufferPath_.AddChangeSceneOb();
            }
        }
        else
        {
            nextPath_.Append(curPath_);
            if (!_spawnedPath.Contains(nextPath_))
            {
                _spawnedPath.Add(nextPath_);
            }

            if (NextChange)
            {
                nextPath_.AddChangeSceneOb();
            }
        }

        yield return null;
        
        if (toBeDespawnedPath_ != null)
        {
            if (_spawnedPath.Contains(toBeDespawnedPath_))
            {
                _spawnedPath.Remove(toBeDespawnedPath_);
            }

            // Yielding the Coroutine from StartCoroutine makes NextPath finish only after the
            // segment's Despawn coroutine ends. The string form needs a method named exactly
            // Despawn.
            yield return toBeDespawnedPath_.StartCoroutine("Despawn");
        }
    }

    IEnumerator Init()
    {
        yield return null;
        // IsReady stays false until every initial segment is ready and chained.
        IsReady = false;
        prePath_ = null;
        curPath_ = initPath_;

		bool NextChange = false;
        nextPath_ = GlobalRef.GetBackdropManager().GetNextPath(ref NextChange, false);
        if (useBuferPath)
        {
			bufferPath_ = GlobalRef.GetBackdropManager().GetNextPath(ref NextChange, false);
        }

        while (!curPath_.IsReady || !nextPath_.IsReady)
        {
            yield return null;
        }
        if (useBuferPath)
        {
            while (!bufferPath_.IsReady)
            {
                yield return null;
            }
        }

        curPath_.CurTF = initTF;
        // The starting segment has no predecessor, so it is appended after null.
        curPath_.Append(null);
        if (!_spawnedPath.Contains(curPath_))
        {
            _spawnedPath.Add(curPath_);
        }

        nextPath_.Append(curPath_);
        if (!_spawnedPath.Contains(nextPath_))
        {
            _spawnedPath.Add(nextPath_);
        }

        if (useBuferPath)
        {
            bufferPath_.Append(nextPath_);
            if (!_spawnedPath.Contains(bufferPath_))
            {
                _spawnedPath.Add(bufferPath_);
            }
        }

        IsReady = true;
    }

    public void StartInit()
    {
        StartCoroutine(Init());
    }

    public void SpawnNewPath()
    {
        StartCoroutine(NextPath());
    }

    public RunnerPath GetCurPath()
    {
        return curPath_;
    }

    public bool IsReady
    {
        get;
        private set;
    }

    public void Reset()
    {

    }

    /// <summary>
    /// Only one backup is kept: a second call before RestoreRunnerPath overwrites it with the
    /// substitute path.
    /// </summary>
    public void BackupRunnerPath(RunnerPath newRunnerPath)
    {
        curPathBackup_ = curPath_;
        curPath_ = newRunnerPath;
    }

    public void RestoreRunnerPath()
    {
        curPath_ = curPathBackup_;
    }
}
