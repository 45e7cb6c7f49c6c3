// Stand-in for the Unity engine's Input: the touches the host queued (Host.Touch) are seen for one
// frame; the mouse mirrors the first touch. Keys are never down.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		internal int m_FingerId, m_TapCount;
		internal Vector2 m_Position, m_DeltaPosition;
		internal TouchPhase m_Phase;
		public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
		public Vector2 position { get { return m_Position; } set { m_Position = value; } }
		public Vector2 rawPosition { get { return m_Position; } }
		public Vector2 deltaPosition { get { return m_DeltaPosition; } set { m_DeltaPosition = value; } }
		public float deltaTime { get { return Time.deltaTime; } }
		public int tapCount { get { return m_TapCount; } set { m_TapCount = value; } }
		public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324 }

	public static class Input
	{
		public static Touch[] touches { get { return (Touch[])Host.touches.Clone(); } }
		public static int touchCount { get { return Host.touches.Length; } }
		public static Touch GetTouch(int index) { return Host.touches[index]; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return false; } }
		public static Vector3 mousePosition { get { return Host.touches.Length > 0 ? (Vector3)Host.touches[0].position : Vector3.zero; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Host.touches.Length > 0 && Host.touches[0].phase == TouchPhase.Began; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Host.touches.Length > 0 && Host.touches[0].phase == TouchPhase.Ended; }
		public static bool GetMouseButton(int button) { return button == 0 && Host.touches.Length > 0 && Host.touches[0].phase != TouchPhase.Ended && Host.touches[0].phase != TouchPhase.Canceled; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static float GetAxis(string axisName) { return 0; }
	}
}
