/*
 * Tracks tutorial progress as a single level from 0 to 4, stored in PlayerPrefs under GameGuide.
 * Start reads the level and then starts the runner engine. Each predicate compares the level with
 * a threshold, and each Set method writes a fixed level, so calling an earlier step after a later
 * one lowers the level. SetTriggerGuide either ends the trigger guide or freezes time and shows
 * the guide for the given type.
 */
using UnityEngine;
using System;

/// <summary>
/// 引导管理类
/// </summary>
public class GuideManager : MonoBehaviour
{
    static GuideManager single;
    private GuideManager() { }

    public static GuideManager Instase()
    {
        return single;

    }

    /// <summary>
    /// 引导号 
    //0 未完成任何引导，1完成普通滑动，2完成boss引导，3完成death引导，4完成gameover引导
    /// </summary>
    int GuideType;

    public bool GetGuide()
    {
        // True only at level 0, before the swipe guide is done. BackdropManager and GameManager
        // use it to choose the guide path and the story dialog.
        return GuideType == 0;

    }

    public bool GetGuideIsDownMove()
    {
        return GuideType >= 1;

    }
    public bool GetGuideIsDoneBoss()
    {
        return GuideType >= 2;

    }
    public bool GetGuideIsDoneDeath()
    {
        return GuideType >= 3;

    }
    public bool GetGuideIsDoneGameOver()
    {
        return GuideType >= 4;

    }


    void Awake()
    {

        single = this;
    }

    void Start()
    {
        GuideType = PlayerPrefs.GetInt("GameGuide", 0);

        GlobalRef.GetRunnerEngine().StartInit();

    }
    public void SetMoveGuideDone()
    {
        PlayerPrefs.SetInt("GameGuide", 1);
        GuideType = 1;

    }
    public void SetBossGuideDone()
    {
        PlayerPrefs.SetInt("GameGuide", 2);
        GuideType = 2;

    }

    public void SetDeathGuideDone()
    {
        PlayerPrefs.SetInt("GameGuide", 3);
        GuideType = 3;

    }

    public void SetGameOverGuideDone()
    {
        PlayerPrefs.SetInt("GameGuide", 4);
        GuideType = 4;

    }

    GuideTrigger.GuideRunType cureentTriggerType;

    public GuideTrigger.GuideRunType GetCureentTriggerType()
    {
        return cureentTriggerType;

    }


    public void SetTriggerGuide(GuideTrigger.GuideRunType type)
    {
        // Passing None writes level 1 through SetMoveGuideDone, even when a higher level was
        // stored.
        if (type.Equals(GuideTrigger.GuideRunType.None))
        {
            GlobalRef.GetInputController().SetInputEnable(true);
            SetMoveGuideDone(); // 只判断触发完极其也算引导完成

        }
        else
        {
            Time.timeScale = 0;
            GlobalRef.GetInputController().SetInputEnable(true);
            GameUIManager.Instance().SetGuideType(type);
        }
        cureentTriggerType = type;
    }
}
