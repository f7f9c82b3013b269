// Stand-in for the clipboard plug-in (not the plug-in): the text goes to the engine's clipboard.
using UnityEngine;

public static class UniPasteBoard {
	public static void SetClipBoardString(string text){
		GUIUtility.systemCopyBuffer = text;
	}
}
