/*
 * Five seconds after Start, hides the announcement object and starts loading the Home scene
 * asynchronously. While the load runs, each frame copies its progress into the image fill.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{

    public Image pro;
    private AsyncOperation asyncOp_;
    public GameObject gonggao;

    // Use this for initialization
    void Start()
    {
        Invoke("startLoad",5f);
    }
    // Update is called once per frame
    void Update()
    {
        // asyncOp_ stays null until startLoad runs, so the fill is left untouched during the
        // five-second delay.
        if (asyncOp_ != null)
        {
            pro.fillAmount = asyncOp_.progress;
        }
    }
    void startLoad()
    {
        gonggao.SetActive(false);
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        asyncOp_ = SceneManager.LoadSceneAsync("Home");
        yield return asyncOp_;
      
    }
}
