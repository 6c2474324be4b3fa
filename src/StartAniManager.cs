/*
 * Plays a timed start sequence with the octopus and four vehicles. StartAni resets the octopus to
 * its start position and restarts each object by toggling it off and on. It hides effects 2 to 6
 * and starts PlayAni. PlayAni moves at moveSpeed1, waits moveTime1, fires trigger1 and shows
 * effects 3 to 6. It waits moveTime3, fires trigger2, shows effect 2 and switches to moveSpeed2,
 * then after moveTime4 stops and hides the octopus. Update moves the octopus forward only while
 * play is true.
 */
using UnityEngine;
using System.Collections;

public class StartAniManager : MonoBehaviour
{
    /// <summary>
    /// Gates the forward movement in Update.
    /// </summary>
    private bool play;
    public float moveSpeed1;
    public float moveSpeed2;
    public float moveTime1;
    public float moveTime2;
    public float moveTime3;
    public float moveTime4;

    private float _moveSpeed;
    private Vector3 _zhangyuStartPos;

    public Transform zhangyuTra;
    public Transform che01Tra;
    public Transform che02Tra;
    public Transform che03Tra;
    public Transform che04Tra;

    public Animator zhangyuAni;
    public Animator che01Ani;
    public Animator che02Ani;
    public Animator che03Ani;
    public Animator che04Ani;

    public GameObject FX1;
    public GameObject FX2;
    public GameObject FX3;
    public GameObject FX4;
    public GameObject FX5;
    public GameObject FX6;


    void Start()
    {
        // Start position captured once here; StartAni and StopAni both return the octopus to it.
        _zhangyuStartPos = zhangyuTra.localPosition;
    }

    public void StartAni()
    {
        play = true;
        zhangyuTra.gameObject.SetActive(true);
        zhangyuTra.localPosition = _zhangyuStartPos;
        // Turning it off and on again makes its Animator start from the default state for each
        // run.
        zhangyuTra.gameObject.SetActive(false);
        zhangyuTra.gameObject.SetActive(true);
        che01Tra.gameObject.SetActive(false);
        che01Tra.gameObject.SetActive(true);
        che02Tra.gameObject.SetActive(false);
        che02Tra.gameObject.SetActive(true);
        che03Tra.gameObject.SetActive(false);
        che03Tra.gameObject.SetActive(true);
        che04Tra.gameObject.SetActive(false);
        che04Tra.gameObject.SetActive(true);
        FX2.gameObject.SetActive(false);
        FX3.gameObject.SetActive(false);
        FX4.gameObject.SetActive(false);
        FX5.gameObject.SetActive(false);
        FX6.gameObject.SetActive(false);
        // Stopping earlier coroutines keeps a repeated StartAni from running two timelines at
        // once.
        StopAllCoroutines();
        StartCoroutine(PlayAni());
    }

    IEnumerator PlayAni()
    {
        
        _moveSpeed = moveSpeed1;
        yield return new WaitForSeconds(moveTime1);
        zhangyuAni.SetTrigger("trigger1");
        che01Ani.SetTrigger("trigger1");
        che02Ani.SetTrigger("trigger1");
        FX3.gameObject.SetActive(true);
        FX4.gameObject.SetActive(true);
        che03Ani.SetTrigger("trigger1");
        che04Ani.SetTrigger("trigger1");
        FX5.gameObject.SetActive(true);
        FX6.gameObject.SetActive(true);
        // Total run time is moveTime1 + moveTime3 + moveTime4; for example 1, 2 and 1 seconds give
        // 4 seconds.
        yield return new WaitForSeconds(moveTime3);
        zhangyuAni.SetTrigger("trigger2");
        FX2.gameObject.SetActive(true);
        _moveSpeed = moveSpeed2;
        yield return new WaitForSeconds(moveTime4);
        play = false;
        zhangyuTra.gameObject.SetActive(false);
    }

    public void StopAni()
    {
        play = false;
        StopAllCoroutines();
        // Stops movement and resets position but leaves effects and vehicles as they are.
        zhangyuTra.localPosition = _zhangyuStartPos;
    }

    void Update()
    {
        if (play)
        {
            // Speed is in units per second along the octopus's local forward axis.
            zhangyuTra.Translate(Vector3.forward * _moveSpeed * Time.deltaTime);

        }
    }
}
