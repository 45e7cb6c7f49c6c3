// Stand-in for the Unity engine's Input: the touches the host queued (Host.Touch) are seen for one
// frame.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public struct Touch
	{
		internal Vector2 m_Position;
		internal TouchPhase m_Phase;
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}

	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Host.touches.Clone(); } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
	}
}
