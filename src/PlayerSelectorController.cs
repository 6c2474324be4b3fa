/*
 * Manages the character shown on the home screen and the carousel used to pick one. Start spawns
 * the saved role (PlayerPrefs SelectRole, default 1), makes it the game role and loads the dialog
 * strings. Update closes a timed dialog and replays a random show animation every 9 to 11 seconds.
 * In select mode currentUISelectedId_ is a 1-based id into playerArray: each swipe lays out
 * neighbouring roles over five fixed slots, tweens them one slot along, then refreshes the role
 * info and the lock state shown in the UI. Closing select mode rebuilds the home model from the
 * game role.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using LitJson;

/// <summary>
/// 玩家选择器控制
/// </summary>
public class PlayerSelectorController : MonoBehaviour
{
    /// <summary>
    /// Returns the instance that last ran Awake. It is null before any Awake.
    /// </summary>
    public static PlayerSelectorController Instance()
    {
        return single;
    }

    private static PlayerSelectorController single;
    void Awake()
    {
        single = this;
    }

    /// <summary>
    /// 获取主页选择的角色
    /// </summary>
    /// <returns></returns>
    public int GetHomeRoleID()
    {
        return currentHomeRoleId_;
    }

    private bool isSelectRole;
    private int currentHomeRoleId_; //当前主页角色id
    public GameObject currentSelectRole;
    private Animator _currentSelectRoleAni;
    private float _roleShowTime;

    public Transform[] playerArray;
    public Transform changeClothFx;
    private int currentUISelectedId_;            //UI界面上的玩家号

    private GameAttribute gameAttribute_;
    private PlayerDataManager playerDataMananger_;
    private HomeManager homeManager_;

    public Animator CameraAni;
    public Transform HomeRolesTraParent;
    

    /// <summary>
    /// The five carousel slots from left to right. Slot 2 has a different depth (z -266) from the
    /// others and is where the selected role is placed.
    /// </summary>
    Vector3[] UIRolePos = new Vector3[]
    {
        new Vector3(-2150, -138, 1539), 
        new Vector3(-747, -138, 1539),
        new Vector3(0, -138,-266),
        new Vector3(745, -138,1539),  
        new Vector3(2275, -138,1539)  ,
    };

	// Use this for initialization
    void Start ()
    {
        //Controller
        homeManager_ = GetComponent<HomeManager>();
        gameAttribute_ = GlobalRef.GetGameAttribute();

        //Data
        playerDataMananger_ = GlobalRef.GetPlayerDataManager();

        //创建主页角色
        CreateRoleInHomeScene(PlayerPrefs.GetInt(PlayerPrefKeyName.SelectRole, 1));

        // 设置游戏角色
        gameAttribute_.SetGameRole(PlayerPrefs.GetInt(PlayerPrefKeyName.SelectRole, 1));

        //buff影响角色速度，确保速度计算正常
        GlobalRef.GetGameManager().InitPlayer(gameAttribute_.GamePlayerId);

        //随机显示角色的对话
        TextAsset ta = (TextAsset)Resources.Load("Data/RoleDialogText", typeof(TextAsset));
        // The resource must be a JSON array of strings.
        _roleDialogText = JsonMapper.ToObject<string[]>(ta.text);
    }

    private string[] _roleDialogText;

    private float _roleCloseDialogTime = -1;
    void Update()
    {
        // A close time of zero or less means no dialog timer is running.
        if (_roleCloseDialogTime > 0 && Time.time > _roleCloseDialogTime)
        {
            CloseRoleDlg();
        }

        if (_currentSelectRoleAni != null && Time.time > _roleShowTime)
        {
            // Random.Range(0, 2) with ints returns 0 or 1, so both triggers are equally likely.
            _currentSelectRoleAni.SetTrigger(Random.Range(0, 2) > 0 ? "show1" : "show2");
            _roleShowTime = Time.time + Random.Range(9f, 11f);
        }
    }

    /// <summary>
    /// 关闭角色对话框
    /// </summary>
    public void CloseRoleDlg()
    {
        _roleCloseDialogTime = -1;
        HomeUIManager.Instance().CloseRoleDlg();
    }

    /// <summary>
    /// 在主页场景中创建角色
    /// </summary>
    private void CreateRoleInHomeScene( int select )
    {
        // A request for the role already shown, or for an id outside 1 to 4, is ignored and the
        // current model stays.
        if (currentHomeRoleId_ == select )
            return;

        if ( select < 1 || select > 4 )
            return;

        // 销毁主界面角色
        if (currentSelectRole)
            GameObject.DestroyImmediate(currentSelectRole);

        // Id 3 loads GamePrefabs/character/Model_03. The fixed "0" prefix fits only one-digit ids.
        string name = "GamePrefabs/character/Model_0" + select;
        currentSelectRole = GameObject.Instantiate( Resources.Load<GameObject>( name ), HomeRolesTraParent);
        currentHomeRoleId_ = select;

        // 获取动画
        _currentSelectRoleAni = currentSelectRole.transform.GetChild(0).GetComponent<Animator>();
        // The first show animation plays 1 to 3 seconds after spawning. After that, Update
        // reschedules it.
        _roleShowTime = Time.time + Random.Range(1f, 3f);

        // 角色飞行光圈
        GameObject flyFX = GameObject.Instantiate(Resources.Load<GameObject>("GamePrefabs/FX/FlyFx"), GlobalRef.GetPlayerCenter().Find("FlyFx"));
        flyFX.name = "flyFX";
        
        // The fly effect is parented under the model's xinzhujue1/Bip001 bone, so it follows the
        // model and is destroyed together with it.
        flyFX.transform.SetParent(currentSelectRole.transform.Find("xinzhujue1/Bip001"));
        flyFX.SetActive(false);
        // This static reference is replaced each time a role model is created.
        PlayerFXController.flyFX = flyFX;

        GlobalRef.GetGameManager().InitPlayer(gameAttribute_.GamePlayerId);
    }

    #region 切换角色时的方法 
    //进入角色选择模式
    public void OpenSelectRole()
    {
        // Selection starts from the current game role. Id n maps to playerArray[n - 1].
        currentUISelectedId_ = gameAttribute_.GamePlayerId;
        CameraAni.SetBool("select", true);
        SetCurrentRolePos(0);
        changeClothFx.SetParent(playerArray[currentUISelectedId_ - 1]);
        changeClothFx.localPosition = Vector3.zero;
        SetPlayerSelected();
    }

    //type 0：打开时；1：向右拖；2：向左拖 
    private void SetCurrentRolePos(byte type)
    {
        // Worked example with four roles and id 4 selected: index 3 is placed in slot 2, index 4
        // wraps to 0 and is placed in slot 3, and index 2 is placed in slot 1. A right drag (type
        // 1) also places index 5, wrapped to 1, in slot 4.
        List<int> tempList = new List<int>();
        int index = currentUISelectedId_ - 1;
        SetIndex(ref index, ref tempList, 2, type);
        index = currentUISelectedId_;
        SetIndex(ref index, ref tempList, 3, type);
        index = currentUISelectedId_ - 2;
        SetIndex(ref index, ref tempList, 1, type);
        if (type == 1)
        {
            index = currentUISelectedId_ + 1;
            SetIndex(ref index, ref tempList, 4, type);
        }
        else if (type == 2)
        {
            index = currentUISelectedId_ - 3;
            SetIndex(ref index, ref tempList, 0, type);
        }
        // Roles that were not placed in this layout are hidden.
        for(int i = 0 ; i < playerArray.Length ; i ++)
        {
            if (tempList.Contains(i))
            {
                playerArray[i].gameObject.SetActive(true);
            }
            else
            {
                playerArray[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Wraps the role index, records it as visible and kills any running tween on it, so a fast
    /// second swipe does not fight the first. It then snaps the role to its start slot. For a drag,
    /// it tweens the role for one second along a curved path to the next slot: pos - 1 for type 1,
    /// pos + 1 for type 2.
    /// </summary>
    private void SetIndex(ref int index, ref List<int> tempList , int pos , byte type)
    {
        GetIndex(ref index, playerArray.Length);
        tempList.Add(index);
        HOTween.Kill(playerArray[index]);

        playerArray[index].localPosition = UIRolePos[pos];
        if (type == 1)
        {
            //右拖
            int newPos = pos - 1;
            GetIndex(ref newPos, UIRolePos.Length);
            HOTween.To(playerArray[index], 1,
                            new TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Path(new Vector3[] { UIRolePos[pos], UIRolePos[newPos] }, PathType.Curved)));
        }
        else if (type == 2)
        {
            int newPos = pos + 1;
            GetIndex(ref newPos, UIRolePos.Length);
            HOTween.To(playerArray[index], 1,
                            new TweenParms().Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Path(new Vector3[] { UIRolePos[pos], UIRolePos[newPos] }, PathType.Curved)));
        }
    }

    /// <summary>
    /// Wraps an index into 0..len-1. With len 4, an index of 5 becomes 1 and -1 becomes 3. Negative
    /// values get len added once, which covers the lowest offset used here: currentUISelectedId_ -
    /// 3 is at least -2 for ids from 1.
    /// </summary>
    private void GetIndex(ref int index , int len)
    {
        if (index >= len)
        {
            index = index % len;
        }
        else if (index < 0)
        {
            index = index + len;
        }
    }

    //退出角色选择模式
    public void CloseSelectRole()
    {
        SetSelectCameraAni(false);
        // The role chosen with SelectCurrentRole only appears on the home screen here, when the
        // model is rebuilt.
        CreateRoleInHomeScene(gameAttribute_.GamePlayerId);
    }

    public void SetSelectCameraAni(bool down)
    {
        CameraAni.SetBool("lookdown", down);
    }

    private void PlayChangeClothFx()
    {
        if (changeClothFx == null)
            return;
        changeClothFx.gameObject.SetActive(false);
        changeClothFx.gameObject.SetActive(true);
    }

    //向左
    public void SelectNextPlayer()
    {
        // The layout tween starts before the id changes, so the role in slot 3 slides into centre
        // slot 2 and becomes the new selection.
        SetCurrentRolePos(1);
        //先确认当前玩家
        currentUISelectedId_ += 1;

        // Going past the last id wraps to 1. With four roles, 4 + 1 becomes 1.
        if (currentUISelectedId_ > playerArray.Length)
        {
            currentUISelectedId_ -= playerArray.Length;
        }

        // The effect object is moved under the newly selected role and centred on it.
        playerArray[currentUISelectedId_ - 1].GetChild(0).GetComponent<Animator>().SetTrigger("show2");
        changeClothFx.SetParent(playerArray[currentUISelectedId_ - 1]);
        changeClothFx.localPosition = Vector3.zero;
        SetPlayerSelected();
    }

    //向右
    public void SelectPrevPlayer()
    {
        // Mirrors SelectNextPlayer: the role in slot 1 slides into slot 2 before the id goes down.
        SetCurrentRolePos(2);
        //先确认当前玩家
        currentUISelectedId_ -= 1;

        // Going below 1 wraps to the last id.
        if (currentUISelectedId_ < 1)
        {
            currentUISelectedId_ = playerArray.Length;
        }

        playerArray[currentUISelectedId_ - 1].GetChild(0).GetComponent<Animator>().SetTrigger("show2");
        changeClothFx.SetParent(playerArray[currentUISelectedId_ - 1]);
        changeClothFx.localPosition = Vector3.zero;
        SetPlayerSelected();
    }

    /// <summary>
    /// 设置首页角色状态
    /// </summary>
    void SetPlayerSelected()
    {
        if (homeManager_ != null)
        {
            homeManager_.UpdateRoleInfo(GlobalRef.GetPlayerDataManager().GetRoleById(currentUISelectedId_));
        }

        // State 0 marks the role currently in use, 1 a role that is unlocked but not in use, 2 a
        // locked role.
        if (gameAttribute_.GamePlayerId == currentUISelectedId_)
        {
            HomeUIManager.Instance().SetCurrentSelectRoleState(0, true);
        }
        else if (GlobalRef.GetPlayerDataManager().GetRoleById(currentUISelectedId_).UnLocked == 1)
        {
            //已经解锁未使用
            HomeUIManager.Instance().SetCurrentSelectRoleState(1, true);
        }
        else
        {
            //未解锁
            HomeUIManager.Instance().SetCurrentSelectRoleState(2, true);
        }
    }

	public int GetCurrentSelectedId()
	{
		return currentUISelectedId_;
	}

	public void SelectCurrentRole()
	{
		// Only the game role changes here. The home model is rebuilt later by CloseSelectRole.
		gameAttribute_.SetGameRole( currentUISelectedId_ );
	}
	#endregion
}
