/*
 * Runs a one-time tutorial overlay over the home screen: a hollow-out mask, an arrow and a text
 * box point at controls inside HomeUIManager's hierarchy. showGuide starts a step only when no
 * step is active and the step's enum value is above the progress saved under the GuideProgress
 * PlayerPrefs key, which defaults to -1. hideGuide(step) then stores that step's value as the new
 * progress. setGuideStep picks each step's target, arrow placement and text, and setTarget passes
 * them to the mask and arrow. Mask clicks advance the four talk steps, which have no target of
 * their own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using  UnityEngine.UI;

public static class GuideColorType
{
	/// <summary>
	/// Mask tints: the darker black for steps that point at a control, the lighter grey for talk
	/// steps.
	/// </summary>
	public static Color normalBlack = new Color(0, 0, 0, 0.65f);
	public static Color normalWhite = new Color(0.49f, 0.49f, 0.49f, 0.3f);
}

public class GuideUIManager : MonoBehaviour
{
	GameObject _guideView;
	GameObject _guideTextView;
	HollowOutMask _guideMask;
	RectTransform _guideArrow;
	Text _guideText;

	/// <summary>
	/// None means no overlay is showing; only one step can be active at a time.
	/// </summary>
	GuideStep _step = GuideStep.None;
	static GuideUIManager single;
	/// <summary>
	/// Enum value of the last completed step; the order of GuideStep values therefore sets which
	/// steps count as done.
	/// </summary>
	int _guideProgress;
	Transform m_tra = null;
	public static GuideUIManager Instance()
	{
		return single;
	}
	void Start ()
    {
	
	}

	void Awake ()
    {
		m_tra = transform;
		single = this;
		// Read once here; afterwards the field is the only copy consulted.
		_guideProgress	= PlayerPrefs.GetInt("GuideProgress",-1);

		_guideView = m_tra.Find("guideView").gameObject;
		_guideArrow = (RectTransform)m_tra.Find("guideView/arrow");

		_guideTextView = m_tra.Find("guideView/textView").gameObject;
		_guideText = m_tra.Find("guideView/textView/Text").GetComponent<Text>();

		_guideMask = m_tra.Find("guideView/guideBack").GetComponent<HollowOutMask>();
		// Clicks on the mask go to onClickMask.
		_guideMask.setClick (onClickMask);

        _guideView.SetActive(false);
    }
	public Transform MTransform{
		get{
			return m_tra;
		}
	}

	public void showGuide(GuideStep step)
	{
		// A request made while another step is showing is dropped, not queued.
		if (_step != GuideStep.None)
			return;

		// Steps up to the saved progress are finished and skipped.
		if ((int)step <= _guideProgress)
			return;

		Debug.Log ("show Guide:" + step);
		_guideView.SetActive (true);

		setGuideStep (step);
	}

	public void hideGuide(GuideStep step)
	{
		// Only the active step can be completed. Progress is saved at once and overwritten with
		// this step's value, even when that value is lower.
		if (_step != step)
			return;
		_guideProgress	= (int)_step;
		PlayerPrefs.SetInt ("GuideProgress", _guideProgress);
		PlayerPrefs.Save ();
		hideGuide ();
	}

	/// <summary>
	/// Hides without saving progress, so the same step can show again later.
	/// </summary>
	public void hideGuide()
	{
		_step = GuideStep.None;
		_guideView.SetActive (false);
	}

	void setGuideStep(GuideStep step)
	{
		// Set before the switch; a step with no case keeps the current mask, arrow and text.
		_step = step;

		switch (step) 
		{
		case GuideStep.Go:
			// Each target is looked up by path under HomeUIManager's transform; a missing path
			// makes Find return null and GetComponent throw.
			Transform root = HomeUIManager.Instance().MTransform;
			RectTransform rec = root.Find("Main/Bottom/Bt_StartGame").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftTop);

			setText ("怪兽入侵，赶快出发！");
			break;

		case GuideStep.Victory:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Death/Ground/CloseBT").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftBottom);

			setText(null);
			break;

		case GuideStep.SignInButton:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Main/TopRight/Bt_SignIn").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.RightBottom);

			setText ("这里是每日签到入口哦，进去看看有什么吧！");
			break;

		case GuideStep.SignIn:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("SignInDlg/box/ButtonOk").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.RightBottom);

			setText(null);
			break;

		// No SetColor here, so the mask keeps the previous step's tint.
		case GuideStep.CloseSignIn:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("SignInDlg/box/Close").GetComponent<RectTransform> ();

			setTarget (rec, GuideArrowPosType.LeftBottom);

			setText ("奖品不错吧，记得常来哦！去其他地方转转吧！");
			break;

		case GuideStep.LotteryButton:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Main/TopRight/Bt_Lottery").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftBottom);

			setText ("这里是幸运转盘，运气好会发大财哦！");
			break;

		case GuideStep.Lottery:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("LotteryDlg/Turntable").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			// isMiddle centres the arrow on the turntable, and the text goes to the bottom
			// position.
			setTarget (rec, GuideArrowPosType.RightBottom,true);

			setText ("每天一次免费机会，靠积分一天可以转3次。", true);
			break;

		case GuideStep.CloseLottery:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("LotteryDlg/Close").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftBottom);

			setText (null);
			break;

		case GuideStep.HeroButton:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Main/Bottom/Bt_SelectRole").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.RightTop);

			setText ("这里还有更多角色可以与你并肩作战。");
			break;

		case GuideStep.HeroUp:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("SelectRole/Bottom/Ground/Unlock/Toukui/UplevelBT").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.RightTop);

			setText ("升级让角色变得更强吧！");
			break;

		case GuideStep.HeroTalk1:
			// Talk steps call setTarget with no arguments: the mask gets a null target and the
			// arrow is hidden.
			_guideMask.SetColor (GuideColorType.normalWhite);
			setTarget ();

			setText ("除了我以外，我们还有小爱、多多、酷飞几名超级飞侠哦！", true);
			break;

		case GuideStep.HeroTalk2:
			_guideMask.SetColor (GuideColorType.normalWhite);
			setTarget ();

			setText ("他们各个身怀绝技，满足人物下方的解锁条件就能使用他们啦。", true);
			break;

		case GuideStep.CloseHero:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("SelectRole/Top/Close").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftBottom);

			setText(null);
			break;

		case GuideStep.RightScene:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Main/SelectScene/Next").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.LeftTop);

			setText ("点击这里看看其他的战斗场景。");
			break;

		case GuideStep.SceneHeroTalk1:
			_guideMask.SetColor (GuideColorType.normalWhite);
			setTarget ();

			setText ("赚得更多的积分可以解锁森林、沙漠等场景。", true);
			break;

		case GuideStep.SceneHeroTalk2:
			_guideMask.SetColor (GuideColorType.normalWhite);
			setTarget ();

			setText ("加油！让我们尽快在其他场景中战斗吧！", true);
			break;

		case GuideStep.LeftScene:
			root = HomeUIManager.Instance().MTransform;
			rec = root.Find("Main/SelectScene/Prev").GetComponent<RectTransform> ();

			_guideMask.SetColor (GuideColorType.normalBlack);
			setTarget (rec, GuideArrowPosType.RightTop);

			setText ("场景要用积分解锁哦，更多精彩内容等你挑战，加油吧！");
			break;

		default:
			break;
		}
	}

	void setGuideArrowType(RectTransform target, GuideArrowPosType arrowPosType, bool isMiddle = false)
	{
		// Returning before the bounds are computed keeps the null target of talk steps from being
		// measured.
		if (arrowPosType == GuideArrowPosType.None) {
			_guideArrow.gameObject.SetActive (false);
			return;
		} else {
			_guideArrow.gameObject.SetActive (true);
		}
		
		// The bounds are in m_tra's local space and are used directly as the arrow's
		// anchoredPosition. Example: centre (100,50), extents (40,20) puts LeftTop at (60,70).
		Bounds bb = RectTransformUtility.CalculateRelativeRectTransformBounds (m_tra, target);
		switch (arrowPosType) {
		case GuideArrowPosType.LeftTop:
			_guideArrow.anchoredPosition = new Vector2 (bb.center.x - bb.extents.x, bb.center.y + bb.extents.y);
			_guideArrow.localRotation = Quaternion.Euler (0, 0, -90);
			// A negative x scale mirrors the arrow for the left-hand placements.
			_guideArrow.localScale = new Vector3 (-1, 1, 1);
			break;
		case GuideArrowPosType.RightTop:
			_guideArrow.anchoredPosition = bb.max;
			_guideArrow.localRotation = Quaternion.Euler (0, 0, 90);
			_guideArrow.localScale = new Vector3 (1, 1, 1);
			break;
		case GuideArrowPosType.LeftBottom:
			_guideArrow.anchoredPosition = bb.min;
			_guideArrow.localRotation = Quaternion.Euler (0, 0, 0);
			_guideArrow.localScale = new Vector3 (-1, 1, 1);
			break;
		case GuideArrowPosType.RightBottom:
			_guideArrow.anchoredPosition = new Vector2 (bb.center.x + bb.extents.x, bb.center.y - bb.extents.y);
			_guideArrow.localRotation = Quaternion.Euler (0, 0, 0);
			_guideArrow.localScale = new Vector3 (1, 1, 1);
			break;
		default:
			break;
		}

		// Overrides the position only, after rotation and scale are set for the chosen corner.
		if (isMiddle)
		{
			_guideArrow.anchoredPosition = bb.center;
		}
	}

	public void setText(string text = null, bool isBottom = false)
	{
		// Null or empty text hides the box. Otherwise isBottom moves it to y -700, and the default
		// position is y 0.
		if (string.IsNullOrEmpty (text))
			_guideTextView.SetActive (false);
		else {
			_guideTextView.SetActive (true);
			_guideText.text = text;
			// 设置文字框位置
			if (isBottom) {
				((RectTransform)_guideTextView.transform).anchoredPosition = new Vector2 (0, -700);
			} else {
				((RectTransform)_guideTextView.transform).anchoredPosition = new Vector2 (0, 0);
			}
		}
	}

	void onClickMask()
	{
		// Each talk click completes the current step, saving progress, and then starts the next.
		// This works because hideGuide resets _step to None first.
		if (_step == GuideStep.HeroTalk1) {
			hideGuide (GuideStep.HeroTalk1);
			showGuide (GuideStep.HeroTalk2);
			return;
		}
		if (_step == GuideStep.HeroTalk2) {
			hideGuide (GuideStep.HeroTalk2);
			showGuide (GuideStep.CloseHero);
			return;
		}
		if (_step == GuideStep.SceneHeroTalk1) {
			hideGuide (GuideStep.SceneHeroTalk1);
			showGuide (GuideStep.SceneHeroTalk2);
			return;
		}
		if (_step == GuideStep.SceneHeroTalk2) {
			hideGuide (GuideStep.SceneHeroTalk2);
			showGuide (GuideStep.LeftScene);
			return;
		}
	}

	void setTarget(RectTransform target = null, GuideArrowPosType arrowPosType = GuideArrowPosType.None, bool isMiddle = false)
	{
		// The mask receives the target as given, which is null for talk steps.
		_guideMask.SetTarget (target);
		setGuideArrowType (target, arrowPosType,isMiddle);
	}

	void Update ()
    {
	
	}
}
