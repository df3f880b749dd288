/*
 * Draws an empty full-width box one pixel tall as a horizontal divider.
 */
using UnityEngine;

namespace Zalretec{
	public class EditorLayout {
		public static void DrawSplitterLine(){
			GUILayout.Box(string.Empty,	new GUILayoutOption[]{
				GUILayout.ExpandWidth(true),
				GUILayout.Height (1)
			});
		}
	}
}
