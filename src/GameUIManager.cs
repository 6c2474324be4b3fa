/*
 * Drives the in-game HUD and its dialogs: the coin and score labels, the pause/exit dialog, a
 * two-stage death flow (a timed ad-revive offer, then a diamond-priced revive dialog), a quiz
 * panel, a direction arrow and a scripted plot dialog. Awake registers the static instance and
 * caches the guide object, and Start wires every button by child path. The death stage lives in
 * _isShowADDeath, _isShowDeath and m_death, which OnEnable resets. The first SetDeath shows the ad
 * offer, a later call opens the paid dialog unless it is already up, and after that the next call
 * ends the run. Ending a run goes through EndOfDeath, which resets the game manager and passes the
 * label texts to HomeUIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameUIManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so Instance() returns null until some GameUIManager has woken, and
	/// afterwards returns the last one to wake.
	/// </summary>
	private static GameUIManager single;
	private Transform		m_tra = null;

	private bool			m_pauseGame = false;

	private Text			eatCoinNumber = null;
	private Text			currentGameScore = null;

	private bool _isShowADDeath			= false;
	private bool _isShowDeath			= false;
	/// <summary>
	/// While true, Update runs the ad-offer countdown each frame; CloseADDeath and ADRevive clear
	/// it.
	/// </summary>
	private bool			m_death;
	private Image m_timeScrollbar;
	/// <summary>
	/// deathTime is the Time.time when the ad offer opened; deathEndTime is the offer's length in
	/// seconds.
	/// </summary>
	private float deathTime;
	private float deathEndTime;

	/// <summary>
	/// Counts revives bought through recharge; EndOfDeath and GuideToOpenStore reset it to zero.
	/// </summary>
	int _reviveTimes = 0;
    private GameObject GuideOb;
    private Animator GuideGoObAni;

    public static GameUIManager Instance()
	{
		return single;
	}
	void Awake()
	{
		single = this;
		m_tra = transform;

		// The Guide child must exist: Find returns null otherwise and reading gameObject throws.
		GuideOb = m_tra.Find("Guide").gameObject;
		GuideGoObAni = GuideOb.GetComponent<Animator>();
	}
	// Use this for initialization
	void Start () {
		
		// Listeners are added once here, so enabling the object again does not stack duplicate
		// handlers.
		m_tra.Find("Top/TopRight/PauseGame").GetComponent<Button>().onClick.AddListener(PauseGame);
		m_tra.Find("ExitDlg/BT_Cancel").GetComponent<Button>().onClick.AddListener(RetruenToGame);
		m_tra.Find("ExitDlg/Bt_Ok").GetComponent<Button>().onClick.AddListener(ReturenToHome);

		m_tra.Find("Death").GetComponent<Button>().onClick.AddListener(EndofDeathAndShowGift);
		m_tra.Find("Death/Box/Bt_Ok").GetComponent<Button>().onClick.AddListener(Revive);
		m_tra.Find("Death/Box/BT_Cancel").GetComponent<Button>().onClick.AddListener(EndofDeathAndShowGift);
		m_tra.Find("ADDeath/Box/Close").GetComponent<Button>().onClick.AddListener(EndOfADDeath);
		m_tra.Find("ADDeath/Box/Bt_Ok").GetComponent<Button>().onClick.AddListener(ADRevive);

		eatCoinNumber = m_tra.Find("Top/TopLeft/Text").GetComponent<Text>();
		currentGameScore = m_tra.Find("Top/Score/Number").GetComponent<Text>();

		Text mulText = m_tra.Find("Top/Score/Bet").GetComponent<Text>();
		// The multiplier label is filled once, from the value GameMultiple holds when Start runs.
		mulText.text = "x" + PlayerDataManager.Instance().GameMultiple;

		m_timeScrollbar = m_tra.Find("Death/Box/bar/bar").GetComponent<Image>();

		m_tra.Find("DiamondTipDlg/title").GetComponent<Text>().text = "提示";
		m_tra.Find("DiamondTipDlg/Des").GetComponent<Text>().text = "钻石不足";
		m_tra.Find("DiamondTipDlg/ButtonOk").GetComponent<Button>().onClick.AddListener(DiamondTip);

		m_tra.Find ("ConfirmDlg/ButtonOk").GetComponent<Button> ().onClick.AddListener (ConfirmBuy);
		m_tra.Find ("ConfirmDlg/ButtonCancel").GetComponent<Button> ().onClick.AddListener (CancelBuy);

		m_tra.Find ("PlotDlg").GetComponent<Button> ().onClick.AddListener (NextPlot);
	}
	/// <summary>
	/// Runs on every activation, so each new session starts back at the ad-offer stage of the death
	/// flow.
	/// </summary>
	void OnEnable(){
		_isShowADDeath = false;
		_isShowDeath = false;
		m_death	= false;
		deathTime	= 0;
		deathEndTime	= 0;
	}
	// Update is called once per frame
	void Update () {
		if(m_death){
			UpdateDeath();
		}
	}

	void PauseGame()
	{
		// The pause button and both exit-dialog buttons each flip m_pauseGame, so a pause followed
		// by either button leaves the flag false and timeScale at 1.
		m_pauseGame = !m_pauseGame;

		GlobalRef.GetGameManager().Pause();
		// timeScale 0 stops scaled time, so Time.time and anything driven by it stand still while
		// the dialog is open.
		UnityEngine.Time.timeScale = m_pauseGame? 0:1;
		
		m_tra.Find("ExitDlg").gameObject.SetActive(true);

		SDK.JavaHelper.showInterstitial ();
	}

	void RetruenToGame()
	{
		m_pauseGame = !m_pauseGame;
		GlobalRef.GetGameManager().Resume();
		UnityEngine.Time.timeScale = m_pauseGame? 0:1;

		m_tra.Find("ExitDlg").gameObject.SetActive(false);
	}

	void ReturenToHome()
	{
        // Forces the player's death with the Hurt type before unpausing and tearing the run down.
        GlobalRef.GetOpController().Die(DeathType.Hurt);

        m_pauseGame	= !m_pauseGame;
		GlobalRef.GetGameManager().Resume();
		UnityEngine.Time.timeScale = m_pauseGame? 0:1;
		m_tra.Find("ExitDlg").gameObject.SetActive(false);

		GlobalRef.GetGameManager().SetOver();
		GlobalRef.GetGameManager().Reset();
		// The home death screen receives the current label strings, so it must be called before
		// anything clears them with ResetScoreNum.
		HomeUIManager.Instance().OpenDeathUI(currentGameScore.text, eatCoinNumber.text);
		GlobalRef.GetPlayerFXController().StopAllFX();
	}

	void ReturnToHome()
	{
	}

	public void ResetScoreNum()
	{
		// Only eatCoinNumber is checked because Start assigns both labels together; before Start
		// this does nothing.
		if(eatCoinNumber)
		{
			eatCoinNumber.text = "0";
			currentGameScore.text = "0";
		}	
	}

	public void SetGameCoin(int number)
	{
		// Requires Start to have run, since the labels are null until then.
		eatCoinNumber.text = number.ToString();
	}
	public void SetGameScore(int score)
	{
		currentGameScore.text = score.ToString();	
	}

	/// <summary>
	/// Stage choice: first call shows the ad offer; if the offer was already used, a call opens the
	/// paid dialog, or ends the run when that dialog has also been shown.
	/// </summary>
	public void SetDeath()
	{
		if(_isShowADDeath){
			if(_isShowDeath){
				EndOfDeath();
			}else{
				OpenDeath();
			}
		}
		else{
			_isShowADDeath	= true;
			m_tra.Find("ADDeath").gameObject.SetActive(true);
			m_death = true;
			deathTime = Time.time;
			// Ten-second countdown, read by UpdateDeath.
			deathEndTime	= 10;
		}
	}
	public void CloseDeath()
	{
		m_tra.Find("Death").gameObject.SetActive(false);
	}
	public void CloseADDeath()
	{
		m_tra.Find("ADDeath").gameObject.SetActive(false);
		m_death	= false;
	}

	public void GuideToOpenStore()
	{
		GlobalRef.GetGameManager().Reset();
		HomeUIManager.Instance().OpenDeathUI(currentGameScore.text, eatCoinNumber.text);
		GlobalRef.GetPlayerFXController().StopAllFX();

		_reviveTimes = 0;
		GuideManager.Instase().SetGameOverGuideDone();
	}

	void UpdateDeath(){
		// Elapsed time is truncated to whole seconds. Example: deathTime 12.3, Time.time 15.9
		// gives elapsed 3 and time 7; at 10 elapsed seconds time reaches 0 and the offer expires.
		int time = (int)(deathEndTime - (int)(Time.time - deathTime));
		
		if(time > 0){
			m_tra.Find ("ADDeath/Box/Time").GetComponent <Text> ().text	= time.ToString();
		}else{
			// Expiry takes the same path as the close button: the ad offer closes and the paid
			// dialog opens.
			EndOfADDeath();
		}

	}

	void Revive()
	{
		// The revive price comes from recharge item 9, the same item OpenDeath shows on the button
		// label.
		RechageManager.StoreItem item = RechageManager.Instanse ().GetRechargeInfo (9);
		
		if (GlobalRef.GetPlayerDataManager ().UseItem(PlayerDataType.Diamond, (int)item.price)) 
		{
			CloseDeath ();
			GlobalRef.GetGameManager ().Revive ();
		} 
		else 
		{
			// Otherwise the diamond tip appears, and its OK button ends the run through
			// DiamondTip.
			m_tra.Find ("DiamondTipDlg").gameObject.SetActive (true);
		}
	}
	void ADRevive(){

		// Clearing m_death stops the countdown, so the offer cannot time out while the video
		// plays; the outcome comes back through ADReviveSucceed or ADReviveFailed.
		m_death	= false;
		SDK.JavaHelper.showVideo(1);
	}
	public void ADReviveSucceed(){
		CloseADDeath ();
		GlobalRef.GetGameManager().Revive();
	}
	public void ADReviveFailed(){
		EndOfADDeath();
	}
	void DiamondTip()
	{
		m_tra.Find ("DiamondTipDlg").gameObject.SetActive (false);
		EndofDeathAndShowGift ();
	}

	void ConfirmBuy()
	{
		// Buys item 9 and passes OnRechargeRevive as the callback that closes the dialogs and
		// revives.
		RechageManager.Instanse ().RechargeItem (9, OnRechargeRevive);
	}

	void CancelBuy()
	{
		m_tra.Find ("ConfirmDlg").gameObject.SetActive (false);
	}

	void OnRechargeRevive()
	{
		CancelBuy ();

		CloseDeath ();
		GlobalRef.GetGameManager ().Revive ();

		_reviveTimes++;
	}

	void OpenDeath()
	{

		// Setting _isShowDeath means the next SetDeath ends the run instead of reopening this
		// dialog.
		_isShowDeath	= true;
		m_tra.Find ("Death").gameObject.SetActive (true);
		m_tra.Find ("Death/Box/Bt_Ok").gameObject.SetActive (true);
		m_tra.Find("Death/Box/Bt_Ok/Text").GetComponent<Text>().text = "支付"+RechageManager.Instanse ().GetRechargeInfo (9).price.ToString()+"钻";
	}
	/// <summary>
	/// Used by the Death background, its cancel button and the diamond tip: the run ends, then the
	/// random gift bag dialog opens.
	/// </summary>
	void EndofDeathAndShowGift(){
		EndOfDeath ();
		HomeUIManager.Instance().OpenRandomGifgBagDlg ();
	}

	void EndOfDeath()
	{
		CloseDeath();
		GlobalRef.GetGameManager().Reset();
		HomeUIManager.Instance().OpenDeathUI(currentGameScore.text, eatCoinNumber.text);
		GlobalRef.GetPlayerFXController().StopAllFX();

		_reviveTimes = 0;
	}

	/// <summary>
	/// Reached by the close button, timeout or failed video; each closes the ad offer and opens the
	/// paid dialog.
	/// </summary>
	void EndOfADDeath(){
		CloseADDeath();
		OpenDeath();
	}




	#region 问答

	/*添加按钮点击回调事件到问答UI三个按钮*/
	public void SetQuestionButton(UnityEngine.Events.UnityAction ans1, UnityEngine.Events.UnityAction ans2, UnityEngine.Events.UnityAction ans3)
	{
		// Clearing first means each question replaces the earlier handlers rather than stacking
		// them.
		m_tra.Find ("Question/Box/Ans1").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_tra.Find ("Question/Box/Ans2").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_tra.Find ("Question/Box/Ans3").GetComponent<Button> ().onClick.RemoveAllListeners ();
		m_tra.Find ("Question/Box/Ans1").GetComponent<Button> ().onClick.AddListener (ans1);
		m_tra.Find ("Question/Box/Ans2").GetComponent<Button> ().onClick.AddListener (ans2);
		m_tra.Find ("Question/Box/Ans3").GetComponent<Button> ().onClick.AddListener (ans3);
	}

	/*打开问答UI*/
	public int OpenQuestion(List<int> quastionList, out int questionNum)
	{
		var quastions = GlobalRef.GetGameManager().GetDataManager().GetQuestionData();
		// Random.Range with ints excludes the upper bound, so indices fall in [0, Count). The
		// question data must not be empty, and quastionList must leave at least one index free, or
		// the retry loop cannot end.
		int qIndex = Random.Range(0, quastions.Count);
		while(quastionList.Contains(qIndex))
		{
			qIndex = Random.Range(0, quastions.Count);
		}
		// The chosen index goes out through questionNum so a caller can add it to quastionList.
		questionNum = qIndex;
		var qus = quastions[questionNum];

		m_tra.Find ("Question/Box/Descrips").GetComponent<Text>().text = qus.title;
		m_tra.Find("Question/Box/Ans1/Text").GetComponent<Text>().text = qus.answer1;
		m_tra.Find("Question/Box/Ans2/Text").GetComponent<Text>().text = qus.answer2;
		m_tra.Find("Question/Box/Ans3/Text").GetComponent<Text>().text = qus.answer3;
		// Clears the highlight and every right/false marker left by the previous question.
		m_tra.Find("Question/Box/Ans1/Image").GetComponent<Image>().color = Color.white;
		m_tra.Find("Question/Box/Ans2/Image").GetComponent<Image>().color = Color.white;
		m_tra.Find("Question/Box/Ans3/Image").GetComponent<Image>().color = Color.white;
		m_tra.Find("Question/Box/Ans1/right").gameObject.SetActive(false);
		m_tra.Find("Question/Box/Ans2/false").gameObject.SetActive(false);
		m_tra.Find("Question/Box/Ans3/right").gameObject.SetActive(false);
		m_tra.Find("Question/Box/Ans1/false").gameObject.SetActive(false);
		m_tra.Find("Question/Box/Ans2/right").gameObject.SetActive(false);
		m_tra.Find("Question/Box/Ans3/false").gameObject.SetActive(false);
		m_tra.Find("Question").gameObject.SetActive (true);
		// Returns the correct answer number, meant to be passed as correct to Answer.
		return qus.CorrectAs;
	}

	/*显示玩家选择答案结果*/
	public void Answer(int select, int correct)
	{
		// Answer numbers are 1-based and map to child names. Example: select 1, correct 3 turns
		// Ans1 yellow with its false mark and shows the right mark on Ans3.
		m_tra.Find("Question/Box/Ans" + select.ToString() + "/Image").GetComponent<Image>().color = Color.yellow;
		if (select == correct)
		{
			m_tra.Find("Question/Box/Ans" + select.ToString() + @"/right").gameObject.SetActive(true);
		}
		else
		{
			m_tra.Find("Question/Box/Ans" + select.ToString() + @"/false").gameObject.SetActive(true);
			m_tra.Find("Question/Box/Ans" + correct.ToString() + @"/right").gameObject.SetActive(true);
		}
	}

	/*关闭问答界面*/
	public void CloseQuestion()
	{
		m_tra.Find ("Question").gameObject.SetActive (false);
	}
	#endregion


    /// <summary>
    /// 设置引路标识是否出现
    /// </summary>
	public void SetActiveGuide(bool active)
    {
        GuideOb.SetActive(active);
    }

    /// <summary>
    /// 设置下一步往哪里走
    /// </summary>
    public void SetGuideType(GuideTrigger.GuideRunType type)
    {
        // None hides the arrow; each of the four directions shows it and fires the animator
        // trigger of that name. Any other value leaves it shown with no trigger.
        if(type != GuideTrigger.GuideRunType.None)
        {
            GuideOb.SetActive(true);
            switch(type)
            {
                case GuideTrigger.GuideRunType.Up:
                    GuideGoObAni.SetTrigger("up");
                    break;
                case GuideTrigger.GuideRunType.Down:
                    GuideGoObAni.SetTrigger("down");
                    break;
                case GuideTrigger.GuideRunType.Left:
                    GuideGoObAni.SetTrigger("left");
                    break;
                case GuideTrigger.GuideRunType.Right:
                    GuideGoObAni.SetTrigger("right");
                    break;
            }
        }
        else
            GuideOb.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the pause button.
    /// </summary>
    public void SetParseEnable(bool enable)
    {
        m_tra.Find("Top/TopRight/PauseGame").gameObject.SetActive(enable);
    }

    int poltIndex = 0;
    int plotIndexEnd = 0;
    System.Action plotEndAction;
    List<GameDataManager.DataOfPlot> plotdata;
    public void OpenPlotDlg(int startIndex, int endIndex, System.Action endAction = null)
    {
        // NextPlot shows the entry and then increments, so startIndex is 1-based and endIndex
        // inclusive. Example: 3 and 5 show entries 2, 3 and 4, and the fourth call closes the
        // dialog.
        poltIndex = startIndex - 1;
        plotIndexEnd = endIndex;
        plotEndAction = endAction;
        m_tra.Find("PlotDlg").gameObject.SetActive(true);
        plotdata = GlobalRef.GetGameManager().GetDataManager().GetPlotData();
        // Shows the first line at once; further lines advance on PlotDlg clicks.
        NextPlot();
    }

    void NextPlot()
    {
        if(poltIndex < plotIndexEnd)
        {
            SetPlotInfo(plotdata[poltIndex].roleid, plotdata[poltIndex].text);
            poltIndex++;
        }
        else
        {
            // After the last line, the run starts, the dialog closes, time scale returns to 1, and
            // then the optional callback runs.
            GlobalRef.GetGameManager().StartRoleRun();
            ClosePlotDlg();
            Time.timeScale = 1;
            if (plotEndAction != null)
                plotEndAction();
        }
    }

    /// <summary>
    /// 设置对话内容
    /// </summary>
    void SetPlotInfo(int roleID,string text)
    {
        m_tra.Find("PlotDlg/Roles/ledi").gameObject.SetActive(roleID == 1);
        m_tra.Find("PlotDlg/Roles/xiaoshun").gameObject.SetActive(roleID == 2);
        m_tra.Find("PlotDlg/Roles/zhangyu").gameObject.SetActive(roleID == 3);
        m_tra.Find("PlotDlg/Text").GetComponent<UnityEngine.UI.Text>().text = text;
    }

    public void ClosePlotDlg()
    {
        m_tra.Find("PlotDlg").gameObject.SetActive(false);
    }
}
