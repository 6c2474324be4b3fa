/*
 * Turns EasyTouch swipes into one four-way direction event per swipe. While the component is
 * enabled, each finger gets a flag once its swipe passes the minimum distance, so later updates of
 * that swipe are ignored until the swipe ends. SetInputEnable switches input on or off and clears
 * the flags.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

// 负责把输入事件转化成游戏引擎中对应的输入指令
public class InputController : MonoBehaviour {
	public float SwipeTimeOut = 1f;
	public float SwipeMinDistance = 15;
	private bool touchInput = true;
	private Vector2 swipeVector = Vector2.zero;
	private float swipeDistance;
	private float swipeAngle;
	private bool[] touchCancelFlag;
	// 最小滑动距离平方值
	private float swipeMinSqrDis = 300;
	// 方向输出的委托
	public delegate void DirInputHandler(DirectionInput dir);
	public event DirInputHandler dirInputHandler;

	void Start() {
		// One flag per finger index, 0 to 9.
		touchCancelFlag = new bool[10];
		ClearCancelFlag();
		// The threshold is compared with squared distance, so 15 becomes 225 and no square root is
		// needed.
		swipeMinSqrDis = SwipeMinDistance * SwipeMinDistance;
	}

	void OnEnable() {
		EasyTouch.On_SwipeStart += SwipeStartHandler;
		EasyTouch.On_Swipe += SwipeHandler;
		EasyTouch.On_SwipeEnd += SwipeEndHandler;
	}

	void OnDisable() {
		EasyTouch.On_SwipeStart -= SwipeStartHandler;
		EasyTouch.On_Swipe -= SwipeHandler;
		EasyTouch.On_SwipeEnd -= SwipeEndHandler;
	}

	void OnDestroy() {
		EasyTouch.On_SwipeStart -= SwipeStartHandler;
		EasyTouch.On_Swipe -= SwipeHandler;
		EasyTouch.On_SwipeEnd -= SwipeEndHandler;
	}

	void ClearCancelFlag() {
		for (int i = 0; i < 10; i++) {
			touchCancelFlag[i] = false;
		}
	}

	void SwipeStartHandler(Gesture gesture) {
		if (!touchInput)
			return;
	}

	void SwipeHandler(Gesture gesture) {
		if (!touchInput)
			return;
		if (touchCancelFlag[gesture.fingerIndex]) {
			return;
		}
		if (dirInputHandler != null) {
			swipeVector = gesture.position - gesture.startPosition;
			swipeDistance = (gesture.position - gesture.startPosition).sqrMagnitude;
			if (swipeDistance > swipeMinSqrDis) {
				swipeVector = swipeVector.normalized;
				// Atan2 gives -180 to 180 degrees, with 0 toward +x and 90 toward +y. Each
				// 90-degree sector is centred on an axis, e.g. 30 is Right, 100 is Up and -170 is
				// Left.
				swipeAngle = Mathf.Atan2(swipeVector.y, swipeVector.x) * Mathf.Rad2Deg;
				DirectionInput dir;
				if (swipeAngle >= -45 && swipeAngle < 45) {
					dir = DirectionInput.Right;
				} else if (swipeAngle >= 45 && swipeAngle < 135) {
					dir = DirectionInput.Up;
				} else if ((swipeAngle >= 135 && swipeAngle <= 180) || (swipeAngle >= -180 && swipeAngle < -135)) {
					dir = DirectionInput.Left;
				} else if ((swipeAngle >= -135 && swipeAngle < -45)) {
					dir = DirectionInput.Down;
				} else {
					dir = DirectionInput.None;
					Debug.LogError("Detect a None input from EasyTouch!");
				}
				// Marks this finger so the same swipe emits only one direction.
				touchCancelFlag[gesture.fingerIndex] = true;
				if (dirInputHandler != null) {
					dirInputHandler(dir);
				}
			}
		}
	}

	void SwipeEndHandler(Gesture gesture) {
		if (!touchInput)
			return;
		if (touchCancelFlag[gesture.fingerIndex]) {
			touchCancelFlag[gesture.fingerIndex] = false;
		}
	}

	public void SetInputEnable(bool flag) {
		touchInput = flag;
		// While input is off, SwipeEndHandler returns early and leaves flags set, so clearing them
		// here keeps a finger from staying blocked.
		ClearCancelFlag();
	}
}
