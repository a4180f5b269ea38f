/*
 * Immediate-mode list helpers built on GUILayout. Each call lays out, hit-tests and draws every
 * entry for the current Event, so it must be called on every OnGUI pass with the same list to keep
 * the layout stable. SelectionList takes the previous selection and returns it unchanged unless a
 * mouse press lands on an entry. A double click can also report an index through a callback.
 * SelectList draws one button per item instead and reports clicks through its handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUILayoutx
{
	public delegate void ListClickCallback(int index);
	
	public static int SelectionList(int selected, GUIContent[] list) {
		// The string "Label" converts implicitly to the GUIStyle of that name in the current skin.
		return SelectionList(selected, list, "Label", null);
	}
	
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
	
	public static int SelectionList(int selected, GUIContent[] list, ListClickCallback callback) {
		return SelectionList(selected, list, "Label", callback);
	}
	
	public static int SelectionList(int selected, GUIContent[] list, GUIStyle elementStyle, ListClickCallback callback){
		for (int i=0;i<list.Length;i++) {
			// GetRect is called for every entry in every event, including Layout, so the layout
			// pass and the passes after it reserve the same rows.
			Rect r = GUILayoutUtility.GetRect (list[i],elementStyle);
			bool isMouseOver = r.Contains (Event.current.mousePosition);
			// A press selects entry i. Use() turns the event into Used, so later entries in this
			// loop see no mouse event and cannot claim it.
			if ((isMouseOver && Event.current.type == EventType.MouseDown)) {
				selected = i;
				Event.current.Use ();//prevent others from getting this input as well
			}
			else if ((isMouseOver && callback!=null && Event.current.type == EventType.MouseUp && Event.current.clickCount==2)) {
				callback(i);
				Event.current.Use ();//prevent others from getting this input as well
			}
			else if (Event.current.type==EventType.Repaint) {
				// The entry is drawn in its on state when it is the selected index. An index
				// outside 0..Length-1 highlights nothing.
				elementStyle.Draw (r, list[i], isMouseOver, false,i==selected,false);
			}
		}
		return selected;
	}

	public static int SelectionList(int selected, string[] list) {
		return SelectionList(selected, list, "Label", null);
	}
	
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle) {
		return SelectionList(selected, list, elementStyle, null);
	}
	
	public static int SelectionList(int selected, string[] list, ListClickCallback callback) {
		return SelectionList(selected, list, "Label", callback);
	}
	
	public static int SelectionList(int selected, string[] list, GUIStyle elementStyle, ListClickCallback callback){
		for (int i=0;i<list.Length;i++) {
			Rect r = GUILayoutUtility.GetRect (new GUIContent(list[i]),elementStyle);
			bool isMouseOver = r.Contains (Event.current.mousePosition);
			if ((isMouseOver && Event.current.type == EventType.MouseDown)) {
				selected = i;
				Event.current.Use ();//prevent others from getting this input as well
			}
			else if ((isMouseOver && callback!=null && Event.current.type == EventType.MouseUp && Event.current.clickCount==2)) {
				callback(i);
				Event.current.Use ();//prevent others from getting this input as well
			}
			else if (Event.current.type==EventType.Repaint) {
				elementStyle.Draw (r, list[i], isMouseOver, false,i==selected,false);
			}
		}
		return selected;
	}
	public static void SelectList(System.Collections.ICollection list, GUIStyle defaultStyle, GUILayoutx.ListClickCallback itemHandler)
    {
        // i counts items in the collection's enumeration order, so the handler receives the
        // clicked item's position in that order.
        int i = 0;
        foreach (object item in list)
        {
            if (GUILayout.Button(item.ToString(), defaultStyle))
            {
                itemHandler(i);
            }
            i++;
        }
    }
}
