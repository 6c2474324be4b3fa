/*
 * Runs a three-question quiz against an octopus and then plays its escape. Init cancels pending
 * invokes and clears the asked-question list. If the player is flying, it stops the flight and
 * waits 0.55 s before registering the answer buttons and asking the first question. Each answer
 * locks input, shows the result, and after 1.3 s either asks again or, after the third, picks a
 * reward model from the count of correct answers. If any answer was right, the player throws
 * pooled apples that home toward this object; the octopus then turns and runs, and End returns the
 * game to Play and despawns leftover apples.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using PathologicalGames;

public class OctupsManager : MonoBehaviour
{
    public Transform OctupsTra;
    public Animator OctupsAni;
    public GameObject runOb;
    /// <summary>
    /// Cached in StartQuestion; Update steers every thrown apple toward this position.
    /// </summary>
    private Transform _tra;
    public GameObject ThrowFX ;

    private List<Transform> _throwObs = new List<Transform>();//扔出的苹果的集合

    /// <summary>
    /// Ids of questions already shown this round, handed to OpenQuestion on every call and cleared
    /// in Init.
    /// </summary>
    private List<int> quastionList = new List<int>();
    /// <summary>
    /// Button number, 1 to 3, that OpenQuestion returned as correct for the question on screen.
    /// </summary>
    private int _correctAsID;
    private int _currentQuestion;
    private int _correctNum;//回答题目正确的个数
    /// <summary>
    /// False while an answer's result is shown, so extra clicks are ignored until Next runs.
    /// </summary>
    private bool _canAns = true;

    /// <summary>
    /// Offset added to the player's position to place each newly spawned apple.
    /// </summary>
    static readonly Vector3 fxPos = new Vector3(-0.029f, 0.136f, 0.096f); 

    private static OctupsManager single;
    /// <summary>
    /// Private constructor plus OnEnable assignment: Instanse returns whichever instance was
    /// enabled last, or null before any was.
    /// </summary>
    private OctupsManager() { }
    public int GetCorrectNum()
    {
        return _correctNum;
    }
    public static OctupsManager Instanse()
    {
        return single;
    }

    void OnEnable()
    {
        single = this;

    }
    void OnDisable()
    {

    }

    public void Init()
    {
        
        // Drops pending StartQuestion, Next or CreateFx calls from an earlier round so they cannot
        // fire into this one.
        CancelInvoke();
        quastionList.Clear();
        if (GlobalRef.GetOpController().IsFly)
        {
            GlobalRef.GetOpController().StopFlyFly();
            Invoke("StartQuestion", 0.55f);

        }
        else
        {
            StartQuestion();
        }

    }

    private void StartQuestion()
    {
        // Stops here if the game left Octopus status during the 0.55 s delay.
        if (GlobalRef.GetGameManager().Status != GameStatus.Octopus) return;
        

        GlobalRef.GetOpController().SetOctupsState(true);
        if (_tra == null)
        {
            _tra = transform;
        }

        GameUIManager.Instance().SetQuestionButton(Ans1, Ans2, Ans3);
        // SetNextQuestion does not read _currentQuestion, so resetting the counters after it is
        // harmless.
        SetNextQuestion();
        _currentQuestion = 0;
        _correctNum = 0;
        _canAns = true;
        // Both reward models stay hidden until Next decides the outcome.
        PowerupAbsorbTrigger.RoleItem.Find("Model/Item").gameObject.SetActive(false);
        PowerupAbsorbTrigger.RoleItem.Find("Model/Coin").gameObject.SetActive(false);
    }

    private void SetNextQuestion()
    {
        int quastionId;
        _correctAsID = GameUIManager.Instance().OpenQuestion(quastionList,out quastionId);
        quastionList.Add(quastionId);
    }

    private void Ans1()//点击回答
    {
        if (!_canAns) return;
        // Each button handler compares its own number with _correctAsID, and only the first click
        // per question counts because EndofQuestion clears _canAns.
        if (_correctAsID == 1) _correctNum++;
        EndofQuestion(1);
    }
    private void Ans2()
    {
        if (!_canAns) return;
        if (_correctAsID == 2) _correctNum++;
        EndofQuestion(2);
    }
    private void Ans3()
    {
        if (!_canAns) return;
        if (_correctAsID == 3) _correctNum++;
        EndofQuestion(3);
    }

    private void EndofQuestion(int select)
    {
        _canAns = false;
        GameUIManager.Instance().Answer(select, _correctAsID);
        // Result stays visible for 1.3 s before Next advances.
        Invoke("Next", 1.3f);
    }

    private void Next()
    {
        _canAns = true;
        _currentQuestion++;
        // The counter reaches 3 after the third answer, so exactly three questions are asked
        // before the fight.
        if (_currentQuestion < 3)
        {
            SetNextQuestion();
        }
        else
        {
            GameUIManager.Instance().CloseQuestion();
            // One correct answer out of three is enough for the player to throw.
            StartFight(_correctNum>0);
            if (PowerupAbsorbTrigger.RoleItem != null)
            {
                // Three correct shows the Item model, one or two shows the Coin model, and none
                // hides both.
                if (_correctNum == 3)
                {
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Item").gameObject.SetActive(true);
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Coin").gameObject.SetActive(false);
                }
                else if (_correctNum > 0)
                {
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Item").gameObject.SetActive(false);
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Coin").gameObject.SetActive(true);
                }
                else
                {
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Item").gameObject.SetActive(false);
                    PowerupAbsorbTrigger.RoleItem.Find("Model/Coin").gameObject.SetActive(false);
                }
            }
        }
    }

    private void StartFight(bool throwApple)
    {
        if (throwApple)//如果有答对的题目 ，角色扔苹果
        {
            SetPlayerThrow();
        }
        StartCoroutine(BTAni(throwApple));

    }
    IEnumerator BTAni(bool throwApple)
    {
        if (throwApple)
        {
            // Delay gives the thrown apple time to fly before the octopus turns.
            yield return new WaitForSeconds(1.3f);
        }
        OctupsAni.SetBool("run", true);
        // Twenty frames of 9 degrees each turn it 180 degrees.
        for (int a = 0; a < 20; a++)
        {
            OctupsTra.Rotate(0, 9, 0);
            yield return null;
        }
        runOb.SetActive(true);
        // Forty-five frames at 6 units per second; the distance covered depends on frame rate,
        // about 4.5 units at 60 fps.
        for (int a = 0; a < 45; a++)
        {
            OctupsTra.Translate(0, 0, 6 * Time.deltaTime);
            yield return null;
        }

        End();
    }

    void OnTriggerEnter(Collider other)//碰撞检测
    {
        // Only objects tagged Apple count as hits.
        if (!other.CompareTag("Apple")) return;
        Transform tra = other.transform;
        if (ThrowFX)
        {
            ThrowFX.SetActive(false);
            ThrowFX.SetActive(true);
        }
        // Despawns only apples this manager spawned and still tracks, so a second trigger from the
        // same apple does nothing.
        if (_throwObs.Contains(tra))
        {
            PoolManager.Pools["FxPool"].Despawn(tra);
            _throwObs.Remove(tra);
        }
        OctupsAni.Play("zhangyu_hit");

    }
    /// <summary>
    /// Restores play state: resets the octopus transform, hides the object two levels above it,
    /// despawns any apples still in flight, stops the escape coroutine and sets run speed to 2.2.
    /// The first time it runs, it also marks the death guide done and starts the guided death.
    /// </summary>
    public void End()
    {
        GlobalRef.GetGameManager().StartControllerStatus(GameStatus.Play);
        GlobalRef.GetOpController().SetOctupsState(false);
        OctupsTra.localRotation = Quaternion.Euler(0f, 180f, 0f);
        OctupsTra.localPosition = Vector3.zero;
        OctupsTra.parent.parent.gameObject.SetActive(false);
        runOb.SetActive(false);
        for (int a = 0; a < _throwObs.Count; a++)
        {
            PoolManager.Pools["FxPool"].Despawn(_throwObs[a]);
        }
        _throwObs.Clear();
        // When End is reached from BTAni, this also ends that coroutine; an outside call cuts the
        // escape short.
        StopAllCoroutines();
        GlobalRef.GetPlayerController().CurRunSpeed = 2.2f;
        if (!GuideManager.Instase().GetGuideIsDoneDeath())
        {
            GuideManager.Instase().SetDeathGuideDone();
            GlobalRef.GetGameManager().GuideDie();
        }
    }

    private void SetPlayerThrow()
    {
        GlobalRef.GetOpController().SetThrow();
        // The apple appears 0.6 s after the player's throw starts.
        Invoke("CreateFx", 0.6f);

    }
    private void CreateFx()
    {
        // Skips spawning if the encounter ended during the 0.6 s delay.
        if (GlobalRef.GetGameManager().Status != GameStatus.Octopus) return;
        Transform trans = PathologicalGames.PoolManager.Pools["FxPool"].Spawn("ef_apple_fly");
        _throwObs.Add(trans);
        trans.position = GlobalRef.GetPlayerOp().position + fxPos;
    }
    void Update()
    {
        if (_throwObs.Count == 0) return;
        for (var a = 0; a < _throwObs.Count; a++)
        {
            Transform trans = _throwObs[a];
            // Moves each apple toward this object at 5 units per second along the normalized
            // direction until OnTriggerEnter despawns it.
            trans.position += (_tra.position - trans.position).normalized * Time.deltaTime * 5;
        }
    }
}
