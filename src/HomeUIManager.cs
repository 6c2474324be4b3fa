/*
 * Runs the home screen UI of a runner game. Awake records the singleton and caches two score
 * labels. Start wires every button found by path under the root transform to a handler and builds
 * the StoreUIManager. Handlers toggle child panels, set HomeManager.Instance().CurrentType to the
 * screen now shown, and move the tutorial forward with GuideUIManager hide/show pairs. Role
 * selection goes through SetCurrentSelectRoleState, SetDownUI, UpdateSelectItemUI and SetItemInfo,
 * while rewards and purchases change GlobalRef.GetPlayerDataManager() and then refresh counters
 * through UpdateAllScore. The lottery wheel is a flag-driven spin that StartLottery begins and
 * Update animates and resolves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using SDK;
using System.Collections.Generic;

/// <summary>
//---------------------
/// 管理所有前端显示
//---------------------
/// </summary>
public class HomeUIManager : MonoBehaviour
{
  /// <summary>
  /// Set by Awake, so Instance() returns null until this component has woken, and a later Awake on
  /// another copy replaces it.
  /// </summary>
  static HomeUIManager single;

  Transform m_tra;    // 本身transform

  /// <summary>
  /// Filled in Start as unLockUIPos moved 133 units down, so the two positions always differ only
  /// in y.
  /// </summary>
  Vector3 lockUIPos; //锁定状态UI位置
  Vector3 unLockUIPos; //解锁状态UI位置

  Text UIGameMultiple;// UI显示游戏倍数
  Text UIGameHighScore;// UI显示最高分

  /// <summary>
  /// True while the role panel's bottom sits at lockUIPos with the Lock view shown. ChangeDownUI
  /// flips it.
  /// </summary>
  private bool m_UIisDown;//标识当前ui状态是否是锁定或解锁状态

  public static HomeUIManager Instance()
  {
    return single;
  }

  void Awake()
  {
    // Both labels are cached here rather than in Start, so UpdateGameMultiple and
    // UpdateGameHighScore work as soon as Awake has run. Transform.Find returns null for a missing
    // path, and the GetComponent call after it then throws.
    m_tra = transform;
    //获得本身
    single = this;

    UIGameMultiple = m_tra.Find("Main/Score/Bet").GetComponent<Text>();
    UIGameHighScore = m_tra.Find("Main/Score/Score").GetComponent<Text>();
  }

  public Transform MTransform
  {
    get { return m_tra; }
  }

  private GameObject GuideGoOb;

  public StoreUIManager StoreManager;

  void Start()
  {
    // Reads the authored position of the bottom panel before any SetDownUI call moves it. If
    // Bottom starts at (0,-200,0), lockUIPos becomes (0,-333,0).
    unLockUIPos = m_tra.Find("SelectRole/Bottom").localPosition;
    lockUIPos = unLockUIPos - Vector3.up * 133;

    // Each path must exist in the hierarchy. A null from Find throws here and stops every
    // registration after it.
    m_tra.Find("Main/Bottom/Bt_Store").GetComponent<Button>().onClick.AddListener(OnOpenStorePanel);
    m_tra.Find("Main/TopLeft/Bt_Setting").GetComponent<Button>().onClick.AddListener(OnOpenSetting);
    m_tra.Find("Setting").GetComponent<Button>().onClick.AddListener(OnCloseSetting);
    m_tra.Find("Setting/Box/Button").GetComponent<Button>().onClick.AddListener(OnOpenQuitGame);
    m_tra.Find("Setting/QuitDlg/BT_OK").GetComponent<Button>().onClick.AddListener(QuitGame);
    m_tra.Find("Setting/QuitDlg/BT_Canel").GetComponent<Button>().onClick.AddListener(OnCloseQuitGame);
    // The top-right button named Bt_Store opens the kefu panel, not the store. The store is opened
    // from Main/Bottom/Bt_Store.
    m_tra.Find("Main/TopRight/Bt_Store").GetComponent<Button>().onClick.AddListener(OnOpenKefu);
    m_tra.Find("kefu").GetComponent<Button>().onClick.AddListener(OnCloseKefu);
    // Bt_Task and Bt_Ranking both open the same OtherDlg.
    m_tra.Find("Main/TopLeft/Bt_Task").GetComponent<Button>().onClick.AddListener(OnOpenOtherDlg);
    m_tra.Find("Main/TopRight/Bt_Ranking").GetComponent<Button>().onClick.AddListener(OnOpenOtherDlg);
    m_tra.Find("OtherDlg").GetComponent<Button>().onClick.AddListener(OnCloseOtherDlg);
    m_tra.Find("budanDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(OnCloseBudanDlg);
    m_tra.Find("Main/TopLeft/Bt_Exchange").GetComponent<Button>().onClick.AddListener(OnOpenExchangeDlg);
    m_tra.Find("ExchangeDlg/Box/ButtonOk").GetComponent<Button>().onClick.AddListener(OnDoExchange);
    m_tra.Find("ExchangeDlg/Box/ButtonCacel").GetComponent<Button>().onClick.AddListener(OnCloseExchangeDlg);
    m_tra.Find("Main/TopRight/Bt_SignIn").GetComponent<Button>().onClick.AddListener(OnOpenSignInDlg);
    m_tra.Find("SignInDlg/box/Close").GetComponent<Button>().onClick.AddListener(OnCloseSignInDlg);
    m_tra.Find("SignInDlg/box/ButtonOk").GetComponent<Button>().onClick.AddListener(OnGetSignInReward);
    m_tra.Find("TipDlg/Box/Close").GetComponent<Button>().onClick.AddListener(OnCloseTipDlg);
    m_tra.Find("GiftBagDlg/Close").GetComponent<Button>().onClick.AddListener(OnCloseGiftBagDlg);
    m_tra.Find("GiftBagDlg/BgBt").GetComponent<Button>().onClick.AddListener(OnGetGiftBag);
    m_tra.Find("ExchangeDlg/SucDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(OnCloseExchangeSucDlg);
    m_tra.Find("ExchangeDlg/FDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(OnCloseExchangeFDlg);
    m_tra.Find("Main/Bottom/Bt_StartGame").GetComponent<Button>().onClick.AddListener(OnStartGame);
    // Prev passes true and Next passes false, and ChangeScene forwards this to
    // HomeManager.ChangeSelectScene as its left argument.
    m_tra.Find("Main/SelectScene/Prev").GetComponent<Button>().onClick.AddListener(delegate { ChangeScene(true); });
    m_tra.Find("Main/SelectScene/Next").GetComponent<Button>().onClick.AddListener(delegate { ChangeScene(false); });
    // These listeners are bound to the PlayerSelectorController and GameSettingManager instances
    // that exist when Start runs.
    m_tra.Find("SelectRole/Bottom/Prev").GetComponent<Button>().onClick.AddListener(PlayerSelectorController.Instance().SelectPrevPlayer);
    m_tra.Find("SelectRole/Bottom/Next").GetComponent<Button>().onClick.AddListener(PlayerSelectorController.Instance().SelectNextPlayer);
    m_tra.Find("Main/Bottom/Bt_SelectRole").GetComponent<Button>().onClick.AddListener(OpenSelectRole);
    m_tra.Find("SelectRole/Top/Close").GetComponent<Button>().onClick.AddListener(CloseSelectRole);
    m_tra.Find("SelectRole/Top/Score2/AddButton").GetComponent<Button>().onClick.AddListener(GotoStore);
    m_tra.Find("SelectRole/Bottom/SelectedBT/select").GetComponent<Button>().onClick.AddListener(SelectRole);
    m_tra.Find("SelectRole/Bottom/SelectedBT/unSelect").GetComponent<Button>().onClick.AddListener(UnlockRole);
    // Both arrow buttons call the same toggle. SetDownUI shows only one of them at a time, so the
    // visible one always reverses the current state.
    m_tra.Find("SelectRole/Bottom/Ground/SimpleBT/down").GetComponent<Button>().onClick.AddListener(ChangeDownUI);
    m_tra.Find("SelectRole/Bottom/Ground/SimpleBT/up").GetComponent<Button>().onClick.AddListener(ChangeDownUI);
    // Each upgrade button passes its own PowerupType, and LevelUPItem maps that type to a cost
    // table and a level slot.
    m_tra.Find("SelectRole/Bottom/Ground/Unlock/CiTie/UplevelBT").GetComponent<Button>().onClick.AddListener(delegate { LevelUPItem(PowerupType.Citie); });
    m_tra.Find("SelectRole/Bottom/Ground/Unlock/Toukui/UplevelBT").GetComponent<Button>().onClick.AddListener(delegate { LevelUPItem(PowerupType.Toukui); });
    m_tra.Find("SelectRole/Bottom/Ground/Unlock/Feiji/UplevelBT").GetComponent<Button>().onClick.AddListener(delegate { LevelUPItem(PowerupType.Fly); });
    m_tra.Find("SelectRole/Bottom/Ground/Unlock/Jiabei/UplevelBT").GetComponent<Button>().onClick.AddListener(delegate { LevelUPItem(PowerupType.DoubleCoin); });
    m_tra.Find("Death/Ground/AddBT").GetComponent<Button>().onClick.AddListener(OnShowCoinNumVideo);
    m_tra.Find("Death/Ground/CloseBT").GetComponent<Button>().onClick.AddListener(CloseDeathUI);
    m_tra.Find("Setting/Box/set1").GetComponent<Button>().onClick.AddListener(GameSettingManager.Instanse().ChangeMusicMute);
    m_tra.Find("Setting/Box/set2").GetComponent<Button>().onClick.AddListener(GameSettingManager.Instanse().ChangeSoundMute);
    m_tra.Find("GoStoreDlg/Box/ButtonOk").GetComponent<Button>().onClick.AddListener(GotoStore);
    m_tra.Find("GoStoreDlg/Box/ButtonCacel").GetComponent<Button>().onClick.AddListener(CloseStoreDlg);
    m_tra.Find("Main/TopRight/Bt_Lottery").GetComponent<Button>().onClick.AddListener(OpenLottery);
    m_tra.Find("LotteryDlg/Close").GetComponent<Button>().onClick.AddListener(CloseLottery);
    m_tra.Find("LotteryDlg/Turntable").GetComponent<Button>().onClick.AddListener(StartLottery);
    m_tra.Find("LotteryDlg/SucDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(CloseLotteryReward);

    // StoreUIManager is a plain object created here and given the Store subtree. OnOpenStorePanel
    // and UpdateStoreScore use it, so they must not run before Start.
    StoreManager = new StoreUIManager();
    StoreManager.Init(m_tra.Find("Store"));

    // The Go guide appears on entering the home screen, and OnStartGame hides it.
    GuideUIManager.Instance().showGuide(GuideStep.Go);

    JavaHelper.reOrder();
  }

  //点击开始游戏
  void OnStartGame()
  {
    // CloseDeathUI sets CurrentType to HomeScene, so CurrentType is set to None only after
    // StartGame, leaving None as the final state.
    CloseDeathUI();
    HomeManager.Instance().StartGame();
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.None;

    GuideUIManager.Instance().hideGuide(GuideStep.Go);
  }

  //打开选择英雄界面
  public void OpenSelectRole()
  {
    // Shows the start button again and hides the role guide marker that OpenGuideToSelectRole may
    // have shown. It then refreshes the currency counters before the role screen appears.
    CloseGuideToSelectRole();
    HomeManager.Instance().UpdateCoinAndDiamond();
    CloseDeathUI();
    m_tra.Find("Main").gameObject.SetActive(false);
    m_tra.Find("SelectRole").gameObject.SetActive(true);
    //选择界面3D效果
    PlayerSelectorController.Instance().OpenSelectRole();

    HomeManager.Instance().CurrentType = HomeManager.EHomeType.SelectRole;

    GuideUIManager.Instance().hideGuide(GuideStep.HeroButton);
    GuideUIManager.Instance().showGuide(GuideStep.HeroUp);
  }
  //关闭选择英雄界面
  public void CloseSelectRole()
  {
    // Reverses OpenSelectRole, leaving the scene type as HomeScene and moving the guide on to the
    // RightScene step.
    m_tra.Find("SelectRole").gameObject.SetActive(false);
    m_tra.Find("Main").gameObject.SetActive(true);
    //选择界面3D效果
    PlayerSelectorController.Instance().CloseSelectRole();

    HomeManager.Instance().CurrentType = HomeManager.EHomeType.HomeScene;

    GuideUIManager.Instance().hideGuide(GuideStep.CloseHero);
    GuideUIManager.Instance().showGuide(GuideStep.RightScene);
  }

  //前往商城
  public void GotoStore()
  {
    // Closes the go-to-store prompt and the role screen, and OnOpenStorePanel then hides Main and
    // sets CurrentType to Store. The method is wired to both the role screen's add button and the
    // prompt's OK button.
    CloseStoreDlg();
    m_tra.Find("SelectRole").gameObject.SetActive(false);
    OnOpenStorePanel();
  }

  /// <summary>
  /// 设置当前英雄选择缓存UI状态
  /// </summary>
  /// <param name="type">0正在选择中，1可以选择，2锁定状态</param>
  public void SetCurrentSelectRoleState(byte type, bool updateOtherInfo = true)
  {
    // type 0 marks the shown role as the one in use and raises the panel (SetDownUI(false)) so the
    // upgrade controls show. type 1 offers the select button, and type 2 offers diamond unlock
    // plus the item-unlock view, both lowering the panel. Any other value changes nothing. When
    // updateOtherInfo is false, only the buttons, mask and unlock view change.
    if (type == 0)
    {
      m_tra.Find("SelectRole/Bottom/SelectedBT/select").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/SelectedBT/unSelect").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/SelectedBT/Selected").gameObject.SetActive(true);
      m_tra.Find("SelectRole/Bottom/Ground/Mask").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/RoleUnlock").gameObject.SetActive(false);
      if (updateOtherInfo)
      {
        SetDownUI(false);
        UpdateSelectItemUI();
      }
    }
    else if (type == 1)
    {
      m_tra.Find("SelectRole/Bottom/SelectedBT/select").gameObject.SetActive(true);
      m_tra.Find("SelectRole/Bottom/SelectedBT/unSelect").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/SelectedBT/Selected").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/Ground/Mask").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/RoleUnlock").gameObject.SetActive(false);
      if (updateOtherInfo)
      {
        SetDownUI(true);
        UpdateSelectItemUI();
      }
    }
    else if (type == 2)
    {
      // Role ids are 1-based, so id 3 reads roleUnLockDiamondNum[2]. roleUnLockItemNum below uses
      // the same offset.
      int tempid = PlayerSelectorController.Instance().GetCurrentSelectedId();
      m_tra.Find("SelectRole/Bottom/SelectedBT/select").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/SelectedBT/unSelect").gameObject.SetActive(true);
      m_tra.Find("SelectRole/Bottom/SelectedBT/unSelect/Text").GetComponent<Text>().text = RoleGameValue.roleUnLockDiamondNum[tempid - 1] + "钻石解锁";
      m_tra.Find("SelectRole/Bottom/SelectedBT/Selected").gameObject.SetActive(false);
      m_tra.Find("SelectRole/Bottom/Ground/Mask").gameObject.SetActive(true);
      m_tra.Find("SelectRole/Bottom/RoleUnlock").gameObject.SetActive(true);
      // Icons and item-count text exist only for ids 2 to 4. For id 1 all three icons are hidden
      // and the count text keeps its previous value.
      m_tra.Find("SelectRole/Bottom/RoleUnlock/Role2Icon").gameObject.SetActive(tempid == 2);
      m_tra.Find("SelectRole/Bottom/RoleUnlock/Role3Icon").gameObject.SetActive(tempid == 3);
      m_tra.Find("SelectRole/Bottom/RoleUnlock/Role4Icon").gameObject.SetActive(tempid == 4);

      if (tempid == 2)
      {
        m_tra.Find("SelectRole/Bottom/RoleUnlock/TextBackImage/Text").GetComponent<Text>().text = "解锁所需道具" + GlobalRef.GetPlayerDataManager().UnlockItemXiaoai.ToString() + "/" + RoleGameValue.roleUnLockItemNum[1];
      }
      else if (tempid == 3)
      {
        m_tra.Find("SelectRole/Bottom/RoleUnlock/TextBackImage/Text").GetComponent<Text>().text = "解锁所需道具" + GlobalRef.GetPlayerDataManager().UnlockItemDuoduo.ToString() + "/" + RoleGameValue.roleUnLockItemNum[2];
      }
      else if (tempid == 4)
      {
        m_tra.Find("SelectRole/Bottom/RoleUnlock/TextBackImage/Text").GetComponent<Text>().text = "解锁所需道具" + GlobalRef.GetPlayerDataManager().UnlockItemKufei.ToString() + "/" + RoleGameValue.roleUnLockItemNum[3];
      }

      if (updateOtherInfo)
      {
        SetDownUI(true);
        UpdateSelectItemUI();
      }
    }
  }


  /// <summary>
  /// 切换界面是否被隐藏
  /// </summary>
  void ChangeDownUI()
  {
    // Toggles between the raised Unlock view and the lowered Lock view.
    SetDownUI(!m_UIisDown);
  }

  /// <summary>
  /// 设置UI状态
  /// </summary>
  /// <param name="down"></param>
  void SetDownUI(bool down)
  {
    // down=true moves Bottom to lockUIPos, shows the Lock view and the up arrow, and tells the
    // selector camera to animate to match. down=false does the opposite.
    m_UIisDown = down;

    Transform tempTra = m_tra.Find("SelectRole/Bottom");
    tempTra.localPosition = down ? lockUIPos : unLockUIPos;
    tempTra.Find("Ground/Unlock").gameObject.SetActive(!down);
    tempTra.Find("Ground/Lock").gameObject.SetActive(down);
    tempTra.Find("Ground/SimpleBT/down").gameObject.SetActive(!down);
    tempTra.Find("Ground/SimpleBT/up").gameObject.SetActive(down);
    //切换界面3D状态
    PlayerSelectorController.Instance().SetSelectCameraAni(down);
  }

  /// <summary>
  /// For each of the four powerups, reads the role's current level (starting at 1) and that role's
  /// maximum from tables indexed by role id - 1. The next-level cost and bonus seconds come from
  /// tables indexed by level - 1. Example: Toukui at level 2 with a maximum of 5 costs
  /// ToukuiUpLevelNeedAArr[1] and shows ToukuiAdditionTimeArr[1] against ToukuiAdditionTimeArr[4].
  /// A level of 0 would index -1 and throw.
  /// </summary>
  void UpdateSelectItemUI()
  {
    Transform tempTra = m_tra.Find("SelectRole/Bottom");
    int tempRoleid = PlayerSelectorController.Instance().GetCurrentSelectedId();
    Role tempRole = GlobalRef.GetPlayerDataManager().GetRoleById(tempRoleid);

    //更新偷窥UI
    byte ItemLevel = tempRole.GetItemLevel(PowerupType.Toukui);
    byte ItemMaxLevel = RoleGameValue.PlayersToukuiMaxLevelArr[tempRoleid - 1];
    bool canLevelUp = ItemLevel < ItemMaxLevel;
    // The cost is looked up only below max level, because at max level no next entry is needed and
    // 0 is passed instead.
    int needLevelUpItemNum = canLevelUp ? RoleGameValue.ToukuiUpLevelNeedAArr[ItemLevel - 1] : 0;//下一级需要的金币数量
    SetItemInfo(canLevelUp, tempTra, "Toukui", needLevelUpItemNum, ItemLevel, ItemMaxLevel,
      RoleGameValue.ToukuiAdditionTimeArr[ItemLevel - 1], //道具当前等级
      RoleGameValue.ToukuiAdditionTimeArr[ItemMaxLevel - 1]); //道具最大可提升的时间

    //更新吸金磁铁UI
    ItemLevel = tempRole.GetItemLevel(PowerupType.Citie);
    ItemMaxLevel = RoleGameValue.PlayersCitieMaxLevelArr[tempRoleid - 1];
    canLevelUp = ItemLevel < ItemMaxLevel;
    needLevelUpItemNum = canLevelUp ? RoleGameValue.CitieUpLevelNeedAArr[ItemLevel - 1] : 0;//下一级需要的金币数量
    SetItemInfo(canLevelUp, tempTra, "CiTie", needLevelUpItemNum, ItemLevel, ItemMaxLevel,
      RoleGameValue.CitieAdditionTimeArr[ItemLevel - 1], //道具当前等级
      RoleGameValue.CitieAdditionTimeArr[ItemMaxLevel - 1]); //道具最大可提升的时间

    //更新飞行UI
    ItemLevel = tempRole.GetItemLevel(PowerupType.Fly);
    ItemMaxLevel = RoleGameValue.PlayersFlyMaxLevelArr[tempRoleid - 1];
    canLevelUp = ItemLevel < ItemMaxLevel;
    needLevelUpItemNum = canLevelUp ? RoleGameValue.FlyUpLevelNeedAArr[ItemLevel - 1] : 0;//下一级需要的金币数量
    SetItemInfo(canLevelUp, tempTra, "Feiji", needLevelUpItemNum, ItemLevel, ItemMaxLevel,
      RoleGameValue.FlyAdditionTimeArr[ItemLevel - 1], //道具当前等级
      RoleGameValue.FlyAdditionTimeArr[ItemMaxLevel - 1]); //道具最大可提升的时间

    //更新双倍加倍UI
    ItemLevel = tempRole.GetItemLevel(PowerupType.DoubleCoin);
    ItemMaxLevel = RoleGameValue.PlayersDoublCoineMaxLevelArr[tempRoleid - 1];
    canLevelUp = ItemLevel < ItemMaxLevel;
    needLevelUpItemNum = canLevelUp ? RoleGameValue.DoublUpLevelNeedAArr[ItemLevel - 1] : 0;//下一级需要的金币数量
    SetItemInfo(canLevelUp, tempTra, "Jiabei", needLevelUpItemNum, ItemLevel, ItemMaxLevel,
      RoleGameValue.DoubleCoinAdditionTimeArr[ItemLevel - 1], //道具当前等级
      RoleGameValue.DoubleCoinAdditionTimeArr[ItemMaxLevel - 1]); //道具最大可提升的时间
  }


  /// <summary>
  /// At max level the button shows the full-level label, its Button and Image are disabled, and the
  /// UnLevelUpImage overlay shows. Otherwise the label shows current coins over cost, and the
  /// button stays enabled whether or not the coins suffice, leaving LevelUPItem to handle a
  /// shortfall through a failed UseItem.
  /// </summary>
  void SetItemInfo(bool canLevelUp, Transform tempTra, string itemName, int needLevelUpItemNum,
    byte itemCurrentLevel, byte itemMaxLevel, float itemCurrentLevelNum, float itemMaxLevelNum)
  {
    //是否满级
    if (canLevelUp == false)
    {
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT/Text").GetComponent<Text>().text = "已满级";
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT").GetComponent<Button>().enabled = canLevelUp;
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT").GetComponent<Image>().enabled = canLevelUp;
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT/UnLevelUpImage").GetComponent<Image>().enabled = !canLevelUp;
    }
    else
    {
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT/Text").GetComponent<Text>().text = GlobalRef.GetPlayerDataManager().GetCoinNumString() + "/"
        + needLevelUpItemNum.ToString();

      //更新是否可升级
      canLevelUp = GlobalRef.GetPlayerDataManager().Coin >= needLevelUpItemNum;
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT").GetComponent<Button>().enabled = true;
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT").GetComponent<Image>().enabled = true;
      tempTra.Find("Ground/Unlock/" + itemName + "/UplevelBT/UnLevelUpImage").GetComponent<Image>().enabled = false;
    }

    // Progress is (level - 1) / (max - 1). Level 1 of 5 gives 0, level 3 of 5 gives 0.5, and level
    // 5 of 5 gives 1. The same values go to the Lock view below, so switching views with SetDownUI
    // needs no refresh.
    tempTra.Find("Ground/Unlock/" + itemName + "/TimeScollbar/Iamge").GetComponent<Image>().fillAmount = (itemCurrentLevel - 1) * 1.0f / (itemMaxLevel - 1);
    tempTra.Find("Ground/Unlock/" + itemName + "/TimeScollbar/Text").GetComponent<Text>().text = "+" + itemCurrentLevelNum.ToString() + "/"
      + itemMaxLevelNum.ToString() + "秒";

    tempTra.Find("Ground/Lock/" + itemName + "/TimeScollbar/Iamge").GetComponent<Image>().fillAmount = (itemCurrentLevel - 1) * 1.0f / (itemMaxLevel - 1);
    tempTra.Find("Ground/Lock/" + itemName + "/TimeScollbar/Text").GetComponent<Text>().text = "+" + itemCurrentLevelNum.ToString() + "/"
      + itemMaxLevelNum.ToString() + "秒";

  }

  /// <summary>
  /// 提升某类道具的等级
  /// </summary>
  /// <param name="type"></param>
  void LevelUPItem(PowerupType type)
  {
    // Acts on the role currently shown in the selector, which may differ from the role in use.
    Role tempPlayer = GlobalRef.GetPlayerDataManager().GetRoleById(PlayerSelectorController.Instance().GetCurrentSelectedId());
    bool useItemSuccess = false;
    // Each case charges the coin cost for the item's current level and, if UseItem reports
    // success, raises the level through a numeric slot: 0 for Citie, 1 for Toukui, 2 for Fly, 3
    // for DoubleCoin. The only guard against going past max level is the button being disabled in
    // SetItemInfo.
    switch (type)
    {
      case PowerupType.Citie:
        {
          useItemSuccess = GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Coin, RoleGameValue.CitieUpLevelNeedAArr[tempPlayer.GetItemLevel(PowerupType.Citie) - 1]);
          if (useItemSuccess)
          {
            tempPlayer.AddItemLevel(0);
          }
        } break;
      case PowerupType.Toukui:
        {
          useItemSuccess = GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Coin, RoleGameValue.ToukuiUpLevelNeedAArr[tempPlayer.GetItemLevel(PowerupType.Toukui) - 1]);
          if (useItemSuccess)
          {
            tempPlayer.AddItemLevel(1);
          }
        } break;
      case PowerupType.Fly:
        {
          useItemSuccess = GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Coin, RoleGameValue.FlyUpLevelNeedAArr[tempPlayer.GetItemLevel(PowerupType.Fly) - 1]);
          if (useItemSuccess)
          {
            tempPlayer.AddItemLevel(2);
          }
        } break;
      case PowerupType.DoubleCoin:
        {
          useItemSuccess = GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Coin, RoleGameValue.DoublUpLevelNeedAArr[tempPlayer.GetItemLevel(PowerupType.DoubleCoin) - 1]);
          if (useItemSuccess)
          {
            tempPlayer.AddItemLevel(3);
          }
        } break;
      default:
        break;
    }
    // On success, the item rows and the currency counters are redrawn. On failure, the go-to-store
    // prompt opens with a not-enough-coins message.
    if (useItemSuccess)
    {
      UpdateSelectItemUI();
      HomeManager.Instance().UpdateCoinAndDiamond();
    }
    else
    {
      m_tra.Find("GoStoreDlg/Box/Text").GetComponent<Text>().text = "您的金砖数量不足，请前往商城补充";
      m_tra.Find("GoStoreDlg").gameObject.SetActive(true);
    }

    // The guide moves from HeroUp to HeroTalk1 whether or not the upgrade succeeded.
    GuideUIManager.Instance().hideGuide(GuideStep.HeroUp);
    GuideUIManager.Instance().showGuide(GuideStep.HeroTalk1);
  }

  /// <summary>
  /// 选择英雄
  /// </summary>
  public void SelectRole()
  {
    // Passes false so the panel position and item rows stay as they were when the role was
    // browsed.
    PlayerSelectorController.Instance().SelectCurrentRole();
    SetCurrentSelectRoleState(0, false);
  }

  /// <summary>
  /// 解锁英雄
  /// </summary>
  public void UnlockRole()
  {
    // Charges the diamond price for this role id. On success it unlocks the role, switches the
    // buttons to the selectable state (lowering the panel), and refreshes both currency displays.
    // On failure it offers the store prompt.
    int tempRoleID = PlayerSelectorController.Instance().GetCurrentSelectedId();
    bool success = GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Diamond, 
      RoleGameValue.roleUnLockDiamondNum[tempRoleID - 1]);
    if(!success)
    {
      m_tra.Find("GoStoreDlg/Box/Text").GetComponent<Text>().text = "钻石不足，是否进入商城？";
      m_tra.Find("GoStoreDlg").gameObject.SetActive(true);
    }
    else
    {
      GlobalRef.GetPlayerDataManager().GetRoleById(tempRoleID).UnLock();
      SetCurrentSelectRoleState(1);
      UpdateAllScore();
    }
  }


  /// <summary>
  /// 更新游戏倍数
  /// </summary>
  public void UpdateGameMultiple()
  {
    // Shows the multiplier with an "x" prefix, for example "x3".
    UIGameMultiple.text = "x" + PlayerDataManager.Instance().GameMultiple;
  }

  /// <summary>
  /// 更新游戏最高分
  /// </summary>
  public void UpdateGameHighScore()
  {
    UIGameHighScore.text = PlayerDataManager.Instance().HighScore.ToString();
  }

  /// <summary>
  /// 切回场景
  /// </summary>
  /// <param name="left"></param>
  public void ChangeScene(bool left)
  {
    // Order matters: the scene index changes first, then the arrows are re-evaluated, then spawned
    // path pieces are cleared and the backdrop and runner are set up again for the new scene.
    HomeManager.Instance().ChangeSelectScene(left);
    SetChangeSceneButtonInfo();
    GlobalRef.GetRunnerEngine().ClearSpawnedPathSync();
    GlobalRef.GetBackdropManager().Init();
    GlobalRef.GetRunnerEngine().StartInit();

    // Only the right-hand arrow moves the guide on to SceneHeroTalk1. The left arrow just hides
    // its own step.
    if (left)
    {
      GuideUIManager.Instance().hideGuide(GuideStep.LeftScene);
    }
    else
    {
      GuideUIManager.Instance().hideGuide(GuideStep.RightScene);
      GuideUIManager.Instance().showGuide(GuideStep.SceneHeroTalk1);
    }
  }

  /// <summary>
  /// 设置更换场景按钮的active
  /// </summary>
  public void SetChangeSceneButtonInfo()
  {
    // Prev is shown only above index 0, and Next only below the last index. With 3 scenes, index 0
    // shows only Next, index 1 shows both, and index 2 shows only Prev.
    m_tra.Find("Main/SelectScene/Prev").gameObject.SetActive(HomeManager.Instance().SelectGameScene > 0);
    m_tra.Find("Main/SelectScene/Next").gameObject.SetActive(HomeManager.Instance().SelectGameScene < HomeManager.Instance().GetSceneNum() - 1);
  }

  /// <summary>
  /// Id of the role whose model is shown on the death screen. Starting at 0, it forces the model to
  /// be created on the first OpenDeathUI unless the home role id is itself 0.
  /// </summary>
  int deathID = 0;
  /// <summary>
  /// The instantiated model, parented under Death/DeathModle and replaced when the home role
  /// changes.
  /// </summary>
  GameObject deathModle;
  /// <summary>
  /// This run's coin count from OpenDeathUI, which OnDoubleCoinNum reuses.
  /// </summary>
  int _coinNum;
  /// <summary>
  /// Both arguments are numeric strings read with int.Parse, which throws on non-numeric text. Fog
  /// is turned off while the death screen shows and turned back on in CloseDeathUI.
  /// </summary>
  public void OpenDeathUI(string scoreNum,string CoinNum)
  {
    _coinNum = int.Parse(CoinNum);
    RenderSettings.fog = false;
    m_tra.Find("Death").gameObject.SetActive(true);
    HomeManager.Instance().AddTouch();
    m_tra.Find("Main/SelectScene").gameObject.SetActive(false);
    m_tra.Find("Death/Ground/AddBT").gameObject.SetActive(true);
    // The model is rebuilt only when the home role changes. The prefab name is built from the id,
    // so id 2 loads "GamePrefabs/character/Model_02". The first child must carry the Animator that
    // gets the show2 trigger.
    if (deathID != PlayerSelectorController.Instance().GetHomeRoleID())
    {
      Destroy(deathModle);
      deathModle = Instantiate(Resources.Load<GameObject>("GamePrefabs/character/Model_0" + PlayerSelectorController.Instance().GetHomeRoleID()), m_tra.Find("Death/DeathModle"));
      deathID = PlayerSelectorController.Instance().GetHomeRoleID();
      Animator m_Animator = deathModle.transform.GetChild(0).GetComponent<Animator>();
      m_Animator.SetTrigger("show2");
      Renderer[] rtis = deathModle.transform.GetComponentsInChildren<Renderer>();
      for (int i = 0; i < rtis.Length; i++)
      {
        // Layer 5 is Unity's built-in UI layer, and every renderer in the model is moved onto it.
        rtis[i].gameObject.layer = 5;
      }
    }
    
    m_tra.Find("Death/Ground/Score/Num").GetComponent<Text>().text = scoreNum;
    m_tra.Find("Death/Ground/Score/Bet").GetComponent<Text>().text = "x" + PlayerDataManager.Instance().GameMultiple;
    m_tra.Find("Death/Ground/Coin/Text").GetComponent<Text>().text = "+" + CoinNum;


    // Adds this run's score to the lifetime total. The old total is kept so the loop below can
    // find a threshold crossed by this run.
    long tempLong = GlobalRef.GetPlayerDataManager().GameTotalScore;
    GlobalRef.GetPlayerDataManager().SetGameTotalScore(tempLong + int.Parse(scoreNum));

    //检查是否解锁场景
    for (int i = RoleGameValue.SceneNeedScore.Length - 1; i >= 0; i--)
    {
      if (GlobalRef.GetPlayerDataManager().GameTotalScore > RoleGameValue.SceneNeedScore[i]
        && tempLong < RoleGameValue.SceneNeedScore[i])
      {
        OpenTipDlg(LanguageManager.Instanse().getText("tipTitle"),LanguageManager.Instanse().getText("unlockSceneTip"));
        break;
      }
    }

    HomeManager.Instance().CurrentType = HomeManager.EHomeType.ShowDeath;

    // Adds the run's score to today's total, which SetLotteryScore reads through GetTodayScore to
    // set the number of spins allowed.
    GlobalRef.GetGameManager().GetDataManager().AddTodayScore(int.Parse(scoreNum));


    GuideUIManager.Instance().showGuide(GuideStep.Victory);
  }
  public void CloseDeathUI()
  {
    // Undoes OpenDeathUI's fog and selector changes, returns CurrentType to HomeScene, and moves
    // the guide from Victory to SignInButton. OnStartGame, OpenSelectRole and OnOpenStorePanel
    // call it, so it also runs when no death screen is open.
    m_tra.Find("Death").gameObject.SetActive(false);
    RenderSettings.fog = true;
    m_tra.Find("Main/SelectScene").gameObject.SetActive(true);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.HomeScene;

    GuideUIManager.Instance().hideGuide(GuideStep.Victory);
    GuideUIManager.Instance().showGuide(GuideStep.SignInButton);
  }

  public void OnDoubleCoinNum()
  {
    // The label shows twice the run's coins, while AddItem adds one more _coinNum. Hiding AddBT
    // stops a second use until OpenDeathUI shows the button again.
    m_tra.Find("Death/Ground/Coin/Text").GetComponent<Text>().text = "+" + _coinNum*2;
    GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Coin, _coinNum);
    m_tra.Find("Death/Ground/AddBT").gameObject.SetActive(false);
  }

  void OnShowCoinNumVideo()
  {
    // Asks JavaHelper to play a video with argument 2.
    JavaHelper.showVideo(2);
  }

  private void OnOpenStorePanel()
  {
    // Store counters are refreshed before the panel opens. CloseDeathUI sets HomeScene, which the
    // Store assignment below then replaces.
    UpdateStoreScore();
    CloseDeathUI();
    m_tra.Find("Main").gameObject.SetActive(false);
    StoreManager.OpenPanel();
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.Store;
  }

  public void UpdateStoreScore()
  {
    StoreManager.UpdateStoreScore();
  }
  /// <summary>
  /// Refreshes the store counters and the home screen's coin and diamond counters together, and is
  /// called after every currency change in this class.
  /// </summary>
  public void UpdateAllScore()
  {
    UpdateStoreScore();
    HomeManager.Instance().UpdateCoinAndDiamond();
  }

  public void CloseStorePanel()
  {
    // Only restores Main and the scene type here.
    m_tra.Find("Main").gameObject.SetActive(true);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.HomeScene;
  }

  void OnOpenSetting()
  {
    m_tra.Find("Setting").gameObject.SetActive(true);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.Setting;
  }

  /// <summary>
  /// The Setting root is itself a button, so a click on its background closes the panel. While the
  /// quit dialog is open, openQuir keeps those clicks from closing Setting behind it.
  /// </summary>
  void OnCloseSetting()
  {
    if (openQuir)
    {
      return;
    }
    m_tra.Find("Setting").gameObject.SetActive(false);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.HomeScene;
  }
  /// <summary>
  /// Set when the quit dialog opens and cleared when it is cancelled. OnCloseSetting checks it.
  /// </summary>
  bool openQuir;
  //退出游戏
  void OnOpenQuitGame()
  {
    m_tra.Find("Setting/QuitDlg").gameObject.SetActive(true);
    openQuir = true;
  }
  void QuitGame()
  {
    JavaHelper.exitGame();
  }
  void OnCloseQuitGame()
  {
    m_tra.Find("Setting/QuitDlg").gameObject.SetActive(false);
    openQuir = false;
  }

  void OnOpenKefu()
  {
    m_tra.Find("kefu").gameObject.SetActive(true);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.Kefu;
  }

  void OnCloseKefu()
  {
    m_tra.Find("kefu").gameObject.SetActive(false);
    HomeManager.Instance().CurrentType = HomeManager.EHomeType.HomeScene;
  }

  /// <summary>
  /// When active, the start controls show. Otherwise the lock panel shows progress as "total/need",
  /// the scene name, and the lock icon for sceneIndex 1 to 3, with none shown for any other index.
  /// </summary>
  public void SetSceneEnableUI(bool active,string GameTotalScore,string NeedScore,string sceneName,int sceneIndex)
  {
    m_tra.Find("Main/Bottom").gameObject.SetActive(active);
    m_tra.Find("Main/LockScene").gameObject.SetActive(!active);
    if (!active)
    {
      m_tra.Find("Main/LockScene/SceneLock/Image/Text").GetComponent<Text>().text = GameTotalScore + "/" + NeedScore;
      m_tra.Find("Main/LockScene/Text").GetComponent<Text>().text = sceneName;

      m_tra.Find("Main/LockScene/Lock1").gameObject.SetActive(sceneIndex == 1);
      m_tra.Find("Main/LockScene/Lock2").gameObject.SetActive(sceneIndex == 2);
      m_tra.Find("Main/LockScene/Lock3").gameObject.SetActive(sceneIndex == 3);
    }
  }

  public void OpenRoleDlg(string text)
  {
    m_tra.Find("Main/RoleDlg/Image/Text").GetComponent<Text>().text = text;
    m_tra.Find("Main/RoleDlg").gameObject.SetActive(true);
  }
  public void CloseRoleDlg()
  {
    m_tra.Find("Main/RoleDlg").gameObject.SetActive(false);
  }

  //充值部分
  /// <summary>
  /// 充值的
  /// </summary>
  /// <param name="budanId"></param>
  public void doBudan(int budanId)
  {
    // Grants the contents of a recharge entry. If addRole is positive, the first locked role among
    // ids 1 to 4 is unlocked, and nothing is unlocked if all four are open. Coins and diamonds are
    // added only when positive.
    RechageManager.StoreItem temp = RechageManager.Instanse().GetRechargeInfo(budanId);
    if (temp.addRole > 0)
    {
      for (int i = 0; i < 4; i++)
      {
        if (GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLocked == 0)
        {
          GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLock();
          break;
        }
      }
    }
    if (temp.coinCount > 0)
    {
      GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Coin, temp.coinCount);
    }
    if (temp.diamondCount > 0)
    {
      GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Diamond, temp.diamondCount);
    }
    // Ids above 9 are one-time bags recorded in PlayerPrefs as "shangpin"+id. OpenRandomGifgBagDlg
    // checks these keys for ids 10 to 12 to drop bags already bought.
    if (budanId > 9)
    {
      PlayerPrefs.SetInt("shangpin" + budanId, 1);
    }
    OnOpenBudanDlg(temp.itemStr);
  }

  void OnOpenOtherDlg()
  {
    m_tra.Find("OtherDlg").gameObject.SetActive(true);
  }

  void OnCloseOtherDlg()
  {
    m_tra.Find("OtherDlg").gameObject.SetActive(false);
  }

  /// <summary>
  /// 提示框
  /// </summary>
  void OpenTipDlg(string title,string content)
  {
    m_tra.Find("TipDlg").gameObject.SetActive(true);
    m_tra.Find("TipDlg/Box/Title").GetComponent<Text>().text = title;
    m_tra.Find("TipDlg/Box/Text").GetComponent<Text>().text = content;
  }

  void OnCloseTipDlg()
  {
    m_tra.Find("TipDlg").gameObject.SetActive(false);
  }

  /// <summary>
  /// 打开礼包框
  /// </summary>
  /// <param name="index"></param>
  public void OpenGiftBagDlg(int index)
  {
    // index is 0 to 2. OnGetGiftBag turns it into a recharge id, and ImageChange shows the
    // matching artwork.
    _curBagIndex = index;
    m_tra.Find("GiftBagDlg").gameObject.SetActive(true);
    m_tra.Find("GiftBagDlg/BgBt").GetComponent<ImageChange>().changeImage(index);
  }

  /// <summary>
  /// Gathers the bag indices whose one-time key is still unset and shows one at random.
  /// System.Random.Next's upper bound is exclusive, so every candidate can be picked. If all three
  /// are bought, nothing opens.
  /// </summary>
  public void OpenRandomGifgBagDlg()
  {
    List<int> bagIds = new List<int>();
    if (PlayerPrefs.GetInt("shangpin10", 0) == 0)
    {
      bagIds.Add(0);
    }
    if (PlayerPrefs.GetInt("shangpin11", 0) == 0)
    {
      bagIds.Add(1);
    }
    if (PlayerPrefs.GetInt("shangpin12", 0) == 0)
    {
      bagIds.Add(2);
    }
    if (bagIds.Count > 0)
    {
      System.Random random = new System.Random();
      int ind = random.Next(0,bagIds.Count);
      OpenGiftBagDlg(bagIds[ind]);
    }
  }
  
  void OnCloseGiftBagDlg()
  {
    m_tra.Find("GiftBagDlg").gameObject.SetActive(false);
  }
  /// <summary>
  /// Recharge id of the bag being bought. It stays -1 until a bag is chosen, and an index outside 0
  /// to 2 leaves the previous value in place.
  /// </summary>
  int _giftBagId = -1;
  int _curBagIndex;
  void OnGetGiftBag()
  {
    // Maps the bag index to its recharge id: 0 to 10, 1 to 11, 2 to 12.
    switch (_curBagIndex)
    {
      case 0:
        _giftBagId = 10;
        break;
      case 1:
        _giftBagId = 11;
        break;
      case 2:
        _giftBagId = 12;
        break;
    }
    // The id is stored before RechargeItem so the OnGiftBagSucceed callback can grant it. The
    // dialog closes right away whether or not the purchase finishes.
    if (_giftBagId != -1)
    {
      RechageManager.Instanse().RechargeItem(_giftBagId, OnGiftBagSucceed);
    }
    OnCloseGiftBagDlg();
  }

  /// <summary>
  /// Success callback from RechargeItem. It grants the stored bag through doBudan, which also marks
  /// the bag as bought.
  /// </summary>
  public void OnGiftBagSucceed()
  {
    doBudan(_giftBagId);
  }

  /// <summary>
  /// 领取部分
  /// </summary>
  /// <param name="str"></param>
  void OnOpenBudanDlg(string str)
  {
    // Shows the reward description from the recharge entry after a fixed prefix.
    m_tra.Find("budanDlg/Des").GetComponent<Text>().text = "恭喜获得：" + str;
    m_tra.Find("budanDlg").gameObject.SetActive(true);
  }

  void OnCloseBudanDlg()
  {
    m_tra.Find("budanDlg").gameObject.SetActive(false);
  }

  void CloseStoreDlg()
  {
    m_tra.Find("GoStoreDlg").gameObject.SetActive(false);
  }

  public void SetActiveGuideGo(bool active)
  {
  }
  
  #region 兑换码
  /// <summary>
  /// Redraws the items each time the dialog opens, so it reflects the latest sign-in state.
  /// </summary>
  public void OnOpenSignInDlg()
  {
    m_tra.Find("SignInDlg").gameObject.SetActive(true);
    refreshSignInDlg();

    GuideUIManager.Instance().hideGuide(GuideStep.SignInButton);
    GuideUIManager.Instance().showGuide(GuideStep.SignIn);
  }
  public void OnCloseSignInDlg()
  {
    m_tra.Find("SignInDlg").gameObject.SetActive(false);

    GuideUIManager.Instance().hideGuide(GuideStep.CloseSignIn);
    GuideUIManager.Instance().showGuide(GuideStep.LotteryButton);
  }

  public void OnGetSignInReward()
  {
    // Shows the unlock-hero tip only when getReward returns true. The dialog is redrawn either way
    // so claimed states update.
    if (SignInManager.Instanse().getReward())
    {
      OpenTipDlg(LanguageManager.Instanse().getText("tipTitle"),LanguageManager.Instanse().getText("unlockHeroTip"));
    }
    refreshSignInDlg();

    GuideUIManager.Instance().hideGuide(GuideStep.SignIn);
    GuideUIManager.Instance().showGuide(GuideStep.CloseSignIn);
  }

  /// <summary>
  /// Expects children named signItem_0 up to signItem_(n-1), one per entry that getRewardNum
  /// reports. numTxt shows only for positive amounts, bg_light marks an entry that can be claimed
  /// now, and isGet marks one already claimed.
  /// </summary>
  void refreshSignInDlg()
  {
    Transform tempTra = m_tra.Find("SignInDlg/box/signItems");
    int len = SignInManager.Instanse().getRewardNum();
    bool hasGet = false;
    for (int i = 0; i < len; i++)
    {
      Transform itemTra = tempTra.Find("signItem_" + i);
      SignInConfig config = SignInManager.Instanse().getConfig(i);
      itemTra.Find("title").GetComponent<Text>().text = config.title;

      if (config.rewardNum > 0)
      {
        itemTra.Find("numTxt").gameObject.SetActive(true);
        itemTra.Find("numTxt").GetComponent<Text>().text = config.rewardNum + "";
      }
      else
      {
        itemTra.Find("numTxt").gameObject.SetActive(false);
      }

      if (SignInManager.Instanse().canGetReward(i))
      {
        itemTra.Find("bg_light").gameObject.SetActive(true);
        hasGet = true;
      }
      else
      {
        itemTra.Find("bg_light").gameObject.SetActive(false);
      }

      if (SignInManager.Instanse().aleadyGetReward(i))
      {
        itemTra.Find("isGet").gameObject.SetActive(true);
      }
      else
      {
        itemTra.Find("isGet").gameObject.SetActive(false);
      }
    }

    // Puts the login day count in place of each "$" in the localized text.
    m_tra.Find("SignInDlg/box/Text").GetComponent<Text>().text = LanguageManager.Instanse().getText("signInDayNumText").Replace("$",SignInManager.Instanse().getLoginNum().ToString());

    // The claim button is shown only if at least one entry can be claimed.
    if (hasGet)
    {
      m_tra.Find("SignInDlg/box/ButtonOk").gameObject.SetActive(true);
    }
    else
    {
      m_tra.Find("SignInDlg/box/ButtonOk").gameObject.SetActive(false);
    }
  }

  public void OnOpenExchangeDlg()
  {
    m_tra.Find("ExchangeDlg").gameObject.SetActive(true);
  }

  public void OnCloseExchangeDlg()
  {
    m_tra.Find("ExchangeDlg").gameObject.SetActive(false);
  }

  /// <summary>
  /// A code that GetExchangeData does not find shows the default failure text, and a code already
  /// used shows the used message. A valid new code grants coins, diamonds and a role unlock in
  /// turn, adding each part to the message with a comma between parts and a full stop at the end,
  /// then records the code as used.
  /// </summary>
  public void OnDoExchange()
  {
    InputField data = m_tra.Find("ExchangeDlg/Box/InputField").GetComponent<InputField>();
    string input = data.text;
    GameDataManager.DataOfExchange exchangeData = GlobalRef.GetGameManager().GetDataManager().GetExchangeData(input);
    if (exchangeData != null)
    {
      if (GlobalRef.GetGameManager().GetDataManager().GetIsExchangeData(input))
      {
        OpenExchangeFDlg("该兑换码已经使用过");
      }
      else
      {
        string content = "恭喜获得";
        bool haveAdd = false;
        if (exchangeData.CoinNum > 0)
        {
          content += (exchangeData.CoinNum.ToString() + "个金币");
          haveAdd = true;
          PlayerDataManager.Instance().AddItem(PlayerDataType.Coin, exchangeData.CoinNum);
          UpdateAllScore();
        }
        if (exchangeData.DiamondNum >0)
        {
          if (haveAdd)
          {
            content += ",";
          }
          haveAdd = true;
          content += exchangeData.DiamondNum.ToString() + "个钻石";
          PlayerDataManager.Instance().AddItem(PlayerDataType.Diamond, exchangeData.DiamondNum);
          UpdateAllScore();
        }
        // The unlock text is added whenever ItemID is positive, even if all four roles are already
        // open and the loop unlocks none.
        if (exchangeData.ItemID > 0)
        {
          if (haveAdd)
          {
            content += ",";
          }
          content += "解锁1个人物";

          for (int i = 0; i < 4; i++)
          {
            if (GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLocked == 0)
            {
              GlobalRef.GetPlayerDataManager().GetRoleById(i + 1).UnLock();
              break;
            }
          }
        }
        content += "。";
        OpenExchangeSucDlg(content);
        GlobalRef.GetGameManager().GetDataManager().SetExchangeData(input);
        UpdateAllScore();
      }
    }
    else
    {
      OpenExchangeFDlg();
    }
  }

  public void OpenExchangeSucDlg(string des)
  {
    m_tra.Find("ExchangeDlg/SucDlg/Des").GetComponent<Text>().text = des;
    m_tra.Find("ExchangeDlg/SucDlg").gameObject.SetActive(true);
  }

  public void OnCloseExchangeSucDlg()
  {
    m_tra.Find("ExchangeDlg/SucDlg").gameObject.SetActive(false);
  }

  /// <summary>
  /// The default argument is the generic "check your code" message, used for codes not found.
  /// </summary>
  public void OpenExchangeFDlg(string des = "请确认输入的兑换码")
  {
    m_tra.Find("ExchangeDlg/FDlg/Des").GetComponent<Text>().text = des;
    m_tra.Find("ExchangeDlg/FDlg").gameObject.SetActive(true);
  }

  public void OnCloseExchangeFDlg()
  {
    m_tra.Find("ExchangeDlg/FDlg").gameObject.SetActive(false);
  }
  #endregion

  /// <summary>
  /// Hides the start button and shows the guide marker on the role button, steering the player into
  /// role selection. OpenSelectRole undoes this through CloseGuideToSelectRole.
  /// </summary>
  public void OpenGuideToSelectRole()
  {
    m_tra.Find("Main/Bottom/Bt_SelectRole/Guide").gameObject.SetActive(true);
    m_tra.Find("Main/Bottom/Bt_StartGame").gameObject.SetActive(false);
  }

  public void CloseGuideToSelectRole()
  {
    m_tra.Find("Main/Bottom/Bt_SelectRole/Guide").gameObject.SetActive(false);
    m_tra.Find("Main/Bottom/Bt_StartGame").gameObject.SetActive(true);
  }

  /// <summary>
  /// Labels the wheel's children in order from the lottery data, so the data needs at least as many
  /// entries as the turntable has children. Coins take precedence over diamonds, and an entry with
  /// neither gets an empty label. The arrow is cached here because Update rotates it.
  /// </summary>
  public void OpenLottery()
  {
    Transform tra = m_tra.Find("LotteryDlg/Turntable");
    GameDataManager dm = GlobalRef.GetGameManager().GetDataManager();
    List<GameDataManager.DataOfLottery> lotteryDatas = dm.GetLotteryData();
    for (int i = 0; i < tra.childCount; i++)
    {
      string str = string.Empty;
      if (lotteryDatas[i].CoinNum > 0)
      {
        str += ("金币" + lotteryDatas[i].CoinNum.ToString());
      }
      else if (lotteryDatas[i].DiamondNum > 0)
      {
        str += ("钻石" + lotteryDatas[i].DiamondNum.ToString());
      }
      tra.GetChild(i).GetComponent<Text>().text = str;
    }
    _Arrow = m_tra.Find("LotteryDlg/Arrow");
    SetLotteryScore(dm);
    m_tra.Find("LotteryDlg").gameObject.SetActive(true);

    GuideUIManager.Instance().hideGuide(GuideStep.LotteryButton);
    GuideUIManager.Instance().showGuide(GuideStep.Lottery);
  }

  /// <summary>
  /// Allowed spins depend on today's score: 5000 or more gives 3, 3000 or more gives 2, any
  /// non-negative score gives 1, and a negative score gives 0. needScore shows the next threshold,
  /// and the top tier also shows 5000. Example: a score of 3200 with 1 spin used gives 2 allowed,
  /// shows "3200/5000", and permits a spin.
  /// </summary>
  void SetLotteryScore(GameDataManager dm)
  {
    int times = 0;
    int needScore = 0;
    if (dm.GetTodayScore() >= 5000)
    {
      times = 3;
      needScore = 5000;
    }
    else if (dm.GetTodayScore() >= 3000)
    {
      times = 2;
      needScore = 5000;
    }
    else if (dm.GetTodayScore() >= 0)
    {
      times = 1;
      needScore = 3000;
    }
    else
    {
      needScore = 0;
    }

    m_tra.Find("LotteryDlg/Text").GetComponent<Text>().text = "今日累计积分" + dm.GetTodayScore().ToString() + "/" + needScore.ToString();
    m_tra.Find("LotteryDlg/Text2").GetComponent<Text>().text = "今日已抽奖次数" + dm.GetTodayLotteryTimes().ToString() + "/3";

    _isCanLottery = (dm.GetTodayLotteryTimes()<times);
  }

  /// <summary>
  /// Ignored while the wheel is spinning, so the result in Update always has its dialog.
  /// </summary>
  public void CloseLottery()
  {
    if (_isLottery)
    {
      return;
    }
    m_tra.Find("LotteryDlg").gameObject.SetActive(false);

    GuideUIManager.Instance().hideGuide(GuideStep.CloseLottery);
    GuideUIManager.Instance().showGuide(GuideStep.HeroButton);
  }

  /// <summary>
  /// Ignored without a remaining spin or while one is already running. The arrow turns at 1000
  /// degrees per second in the negative direction until a random 1.5 to 3 seconds have passed.
  /// </summary>
  public void StartLottery()
  {
    if (!_isCanLottery || _isLottery)
    {
      return;
    }
    _isLottery = true;

    _LotterySpeed = -1000.0f;
    _LotteryTime = Time.time + UnityEngine.Random.Range(1.5f,3.0f);

    GuideUIManager.Instance().hideGuide(GuideStep.Lottery);
  }
  
  /// <summary>
  /// True from StartLottery until Update settles the result.
  /// </summary>
  bool _isLottery;
  /// <summary>
  /// Set by SetLotteryScore from spins used against spins allowed.
  /// </summary>
  bool _isCanLottery;
  float _LotterySpeed;
  float _LotteryTime;
  Transform _Arrow;
  /// <summary>
  /// After _LotteryTime the speed rises by 800 per second, so it goes from -1000 to 0 in 1.25
  /// seconds. The frame where it reaches 0 or more stops the spin without rotating and picks the
  /// result.
  /// </summary>
  void Update()
  {
    if (_isLottery)
    {
      if (Time.time > _LotteryTime)
      {
        _LotterySpeed += 800 * Time.deltaTime;
      }

      if (_LotterySpeed < 0)
      {
        _Arrow.Rotate(0,0,_LotterySpeed*Time.deltaTime);
      }
      else
      {
        _isLottery = false;
        
        // eulerAngles.z lies in [0, 360). Eight 45-degree sectors are centred on multiples of 45,
        // and the index grows as the angle falls: about 0 degrees gives 0, 315 gives 1, 270 gives
        // 2, down to 45 giving 7. Example: z = 300 gives 1. This order must match the child order
        // labelled in OpenLottery.
        float rotateZ = _Arrow.localRotation.eulerAngles.z;
        int index = 0;
        if (rotateZ < 22.5f || rotateZ >= 337.5f)
        {
          index = 0;
        }
        else if(rotateZ < 337.5f && rotateZ >= 292.5f)
        {
          index = 1;
        }
        else if(rotateZ < 292.5f && rotateZ >= 247.5f)
        {
          index = 2;
        }
        else if(rotateZ < 247.5f && rotateZ >= 202.5f)
        {
          index = 3;
        }
        else if (rotateZ < 202.5f && rotateZ >= 157.5f)
        {
          index = 4;
        }
        else if (rotateZ < 157.5f && rotateZ >= 112.5f)
        {
          index = 5;
        }
        else if (rotateZ < 112.5f && rotateZ >= 67.5f)
        {
          index = 6;
        }
        else
        {
          index = 7;
        }
        // Grants the chosen entry's coins, or else its diamonds, then shows the reward. The day's
        // spin count goes up before eligibility is recomputed, so _isCanLottery reflects the spin
        // just used.
        GameDataManager.DataOfLottery data = GlobalRef.GetGameManager().GetDataManager().GetLotteryData()[index];
        string str = string.Empty;
        if (data.CoinNum > 0)
        {
          str += ("金币" + data.CoinNum.ToString());
          GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Coin, data.CoinNum);
          UpdateAllScore();
        }
        else if (data.DiamondNum > 0)
        {
          str += ("钻石" + data.DiamondNum.ToString());
          GlobalRef.GetPlayerDataManager().AddItem(PlayerDataType.Diamond, data.DiamondNum);
          UpdateAllScore();
        }
        OpenLotteryReward(str);
        GlobalRef.GetGameManager().GetDataManager().AddTodayLotteryTimes();
        SetLotteryScore(GlobalRef.GetGameManager().GetDataManager());
      }
    }
  }

  void OpenLotteryReward(string text)
  {
    m_tra.Find("LotteryDlg/SucDlg/Des").GetComponent<Text>().text = text;
    m_tra.Find("LotteryDlg/SucDlg").gameObject.SetActive(true);
  }
  void CloseLotteryReward()
  {
    m_tra.Find("LotteryDlg/SucDlg").gameObject.SetActive(false);
    GuideUIManager.Instance().showGuide(GuideStep.CloseLottery);
    
    Debug.Log("zhuanpan times:" + GlobalRef.GetGameManager().GetDataManager().GetTodayLotteryTimes());
    // On the close after the third spin of the day, a random unbought gift bag is offered.
    // OpenRandomGifgBagDlg does nothing if none remain.
    if (GlobalRef.GetGameManager().GetDataManager().GetTodayLotteryTimes() == 3)
    {
      OpenRandomGifgBagDlg();
    }
  }
}
