// Plain stand-in for the Unity engine: immediate-mode GUI and gizmos. They draw nothing. GUI rects
// count y from the top of the screen; a button answers true in the frame the mouse button is let go
// inside it, a slider follows the mouse x inside it while the button is held, and a label's text is
// kept in Host.Labels for the frame.
namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, LowerCenter = 7 }

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; } = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static void Label(Rect position, string text) { Host.RecordLabel(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Host.RecordLabel(text); }
		public static bool Button(Rect position, string text) { return Input.GetMouseButtonUp(0) && position.Contains(Mouse); }

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (!Input.GetMouseButton(0) || !position.Contains(Mouse)) return value;
			return leftValue + (rightValue - leftValue) * (Mouse.x - position.x) / position.width;
		}

		// The mouse in GUI coordinates.
		static Vector3 Mouse { get { return new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0); } }

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
