// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the swipe events and their Gesture, raised by the host's swipes.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
	public class Gesture
	{
		public int fingerIndex;
		public Vector2 startPosition;
		public Vector2 position;
	}

	public class EasyTouch : MonoBehaviour
	{
		public delegate void SwipeHandler(Gesture gesture);
		public static event SwipeHandler On_SwipeStart;
		public static event SwipeHandler On_Swipe;
		public static event SwipeHandler On_SwipeEnd;

		/// <summary>One finger's whole swipe in screen pixels: SwipeStart at start, then Swipe and SwipeEnd at end.</summary>
		public static void Swipe(Vector2 start, Vector2 end) { Swipe(0, start, end); }
		public static void Swipe(int fingerIndex, Vector2 start, Vector2 end)
		{
			Raise(On_SwipeStart, new Gesture { fingerIndex = fingerIndex, startPosition = start, position = start });
			Raise(On_Swipe, new Gesture { fingerIndex = fingerIndex, startPosition = start, position = end });
			Raise(On_SwipeEnd, new Gesture { fingerIndex = fingerIndex, startPosition = start, position = end });
		}

		static void Raise(SwipeHandler handler, Gesture gesture) { if (handler != null) Player.Guard(() => handler(gesture)); }
	}
}
