/*
 * Keeps a static reference to itself from Awake. On Start it looks up the home, game and guide
 * canvases by child name. SetUIType shows either the home or the game canvas and ignores repeat
 * calls. Because _showHome starts true, a first call with true does nothing.
 */
using UnityEngine;

public class UIRoot : MonoBehaviour {

    private static UIRoot instanse;
    
    public Transform HomeUI { get;private set; }
    public Transform GomeUI { get;private set; }
    public Transform GuideUI { get; private set; }

    public static UIRoot Instanse()
    {
        return instanse;
    }

    void Awake()
    {
        instanse = this;
    }

	// Use this for initialization
	void Start () {

        _uiRoot = this.transform;
        HomeUI = _uiRoot.Find("HomeCanvas");
        GomeUI = _uiRoot.Find("GameCanvas");
        GuideUI = _uiRoot.Find("GuideCanvas");
	}

    private Transform _uiRoot;
    private bool _showHome=true;
    public void SetUIType(bool home)
    {
        if (_showHome == home)
        {
            return;
        }
        HomeUI.gameObject.SetActive(home);
        GomeUI.gameObject.SetActive(!home);
        _showHome = home;
    }
}
