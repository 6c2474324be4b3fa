/*
 * Supplies running-path pieces from the shared path pool for the run. GetNextPath asks
 * GetNextBackdrop for a transform, which picks either an octopus piece or a random unit of the
 * current scene's BackdropUnit. As normal pieces are counted, it may also switch the scene index
 * and raise the global time scale. ReturnPath hands pieces back to the pool. InitBackDropData must
 * have loaded the scene list, and Init or Reset must have set the counters, before the first path
 * is requested.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;
/// <summary>
/// 背景路径生产器
/// </summary>
public class BackdropManager : MonoBehaviour
{
    public BackdropManager()
    {
    }
       

    /// <summary>
    /// Normal paths left before the scene may switch. Init and each switch set it to 2 or 3, and
    /// Reset sets it to 4 to 6, because Random.Range excludes its integer maximum.
    /// </summary>
    int _changeNextCount;

    int _nextPathCount;
    /// <summary>
    /// Normal paths spawned since the last octopus path. When it reaches 3, the next path is an
    /// octopus path and the count goes back to 0.
    /// </summary>
    int _octupsNum;
    List<BackdropUnit> _backdropSeqList;
    int curIdx;
    bool isFirstPath = true;
    /// <summary>
    /// GameManager.Reset calls Reset and then Init. After a restart, curIdx is therefore the
    /// selected home scene and the switch counter is 2 or 3, not Reset's value.
    /// </summary>
    public void Init()
    {
        curIdx = HomeManager.Instance().SelectGameScene;
        _changeNextCount = UnityEngine.Random.Range(2, 4);
        isFirstPath = true;
    }
    
    Transform GetNextBackdrop(ref bool NextChange,bool gameAdd)
    {
        if (isFirstPath)
        {
            isFirstPath = false;
            // Only the first path of a run can be the guide path, and isFirstPath is cleared even
            // when the guide is off.
            if (GuideManager.Instase().GetGuide())
            {
                
                return GlobalRef.GetPathPool().Spawn("Path_guidePath");
            }
        }
        bool isOctupispath = false;
        // With gameAdd true each time, three normal paths raise _octupsNum to 3, so the fourth
        // call spawns an octopus path and skips every counter below. An octopus call leaves
        // NextChange as the caller passed it. While the guide is active, every path after the
        // first is an octopus path.
        if (_octupsNum >= 3 || GuideManager.Instase().GetGuide())
        {
            isOctupispath = true;
            _octupsNum = 0;
        }
        if (!isOctupispath)
        {
            if (gameAdd)
            {
                int sourceIndex = curIdx;
                _changeNextCount--;
                NextChange = false;
                // The switch depends on the unlock level. At 3, a different index is drawn among
                // all scenes. At 2, the index toggles between 0 and 1. At any other level, curIdx
                // stays and NextChange stays false.
                if (_changeNextCount == 0)
                {
                    //判断始可以修改的背景（2种？3种？全部）进行随机
                    int sceneCount = GlobalRef.GetPlayerDataManager().GetSceneUnlockLevel();
                    if (sceneCount == 3)
                    {
                        while (true)
                        {
                            curIdx = UnityEngine.Random.Range(0, HomeManager.Instance().GetSceneNum());
                            if (curIdx != sourceIndex)
                            {
                                break;
                            }
                        }
                       

                        NextChange = true;



                    }
                    else if (sceneCount == 2)
                    {
                        if (curIdx == 0)
                        {
                            curIdx = 1;
                        }
                        else
                        {
                            curIdx = 0;
                        }
                        NextChange = true;
                    }

                    _changeNextCount = UnityEngine.Random.Range(2, 4);
                }

                _nextPathCount++;
                _octupsNum++;
                // Speed steps use exact matches. The scale rises to 1.1, 1.2 and 1.26 on the 5th,
                // 10th and 15th normal path, and stays at 1.26 until ResetTimeScale.
                if (_nextPathCount == 5)
                {
                    _currentTimeScale = 1.1f;
                    Time.timeScale = _currentTimeScale;
                }
                else if (_nextPathCount == 10)
                {
                    _currentTimeScale = 1.2f;
                    Time.timeScale = _currentTimeScale;
                }
                else if (_nextPathCount == 15)
                {
                    _currentTimeScale = 1.26f;
                    Time.timeScale = _currentTimeScale;
                }
            }
        }
        if (isOctupispath)
        {
            return GlobalRef.GetPathPool().Spawn(_backdropSeqList[curIdx]. GetOctups());
        }
        return GlobalRef.GetPathPool().Spawn(_backdropSeqList[curIdx].GetRandomUnit());
    }
    void ReturnBackdrop(Transform backdrop)
    {
        // The transform is despawned only while the pool reports it as spawned, so returning the
        // same path twice does nothing the second time.
        if (GlobalRef.GetPathPool().IsSpawned(backdrop))
        {
            GlobalRef.GetPathPool().Despawn(backdrop);
        }
    }
    /// <summary>
    /// 从对象池中获取下一个跑步路径
    /// </summary>
    /// <returns></returns>
    public RunnerPath GetNextPath(ref bool NextChange, bool gameAdd)
    {
        Transform path = GetNextBackdrop(ref NextChange,gameAdd);

        return path.GetComponent<RunnerPath>();
    }

    /// <summary>
    /// 返回路径到对象池
    /// </summary>
    /// <param name="path"></param>
    public void ReturnPath(RunnerPath path)
    {
        ReturnBackdrop(path.SelfTransform);
    }

    public void Reset()
    {
        curIdx = 0;
        ResetTimeScale();
        _changeNextCount = UnityEngine.Random.Range(4, 7);
        _nextPathCount = 0;
        _octupsNum = 0;
        isFirstPath = true;
    }
    float _currentTimeScale = 1.0f;
    public void ResetTimeScale()
    {
        _currentTimeScale = 1.0f;
        Time.timeScale = _currentTimeScale;
    }
    public IEnumerator Test111()
    {
        yield return null;
    }

    public List<BackdropUnit> BackdropSeqList
    {
        get
        {
            return _backdropSeqList;
        }

    }

    public void InitBackDropData()
    {
        // The scene path table is read once, and later calls keep the first list.
        if(_backdropSeqList != null)
        {
            return;
        }
        string file = "Data/AllScenePathNames";
        TextAsset ta = Resources.Load<TextAsset>(file);
        _backdropSeqList = JsonMapper.ToObject<List<BackdropUnit>>(ta.text);
       

    }

}
