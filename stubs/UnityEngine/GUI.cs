// Stand-in for UnityEngine.GUI, the immediate-mode GUI of the game's test screens. Positions are in
// screen pixels from the top left. There is no keyboard here, so a text field keeps its text; a
// button is pressed when a touch ends inside it.
namespace UnityEngine
{
	public static class GUI
	{
		public static string TextField(Rect position, string text)
		{
			return text;
		}

		public static bool Button(Rect position, string text)
		{
			foreach (Touch t in Input.touches)
			{
				if (t.phase != TouchPhase.Ended) continue;
				float x = t.position.x, y = Screen.height - t.position.y;
				if (x >= position.x && x < position.x + position.width && y >= position.y && y < position.y + position.height) return true;
			}
			return false;
		}
	}
}
