using UnityEngine;

public static class GameUtil {
	/// <summary>
	/// 车道的本地X: Left is one LaneWidth left of the middle, Right one to the right.
	/// </summary>
	public static float GetLaneLocalPosX(LanePosition lanePos) {
		switch (lanePos) {
		case LanePosition.Left:
			return -GameConfig.LaneWidth;
		case LanePosition.Right:
			return GameConfig.LaneWidth;
		default:
			return 0f;
		}
	}
}
