/*
 * Draws a vertical list of items with GUILayout, returns the index of the selected item and can
 * report double-clicks through a callback. The overloads fill in the "List Item" style and a null
 * callback, then reach one of two loops, one for GUIContent items and one for string items. It
 * reads Event.current, so it must run inside OnGUI on every event pass.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

public class GUILayoutx {

    public delegate void DoubleClickCallback (int index);

    public static int SelectionList (int selected, GUIContent[] list) {
        // The string "List Item" converts to a GUIStyle by name from the current GUI skin.
        return SelectionList(selected, list, "List Item", null);
    }

    public static int SelectionList (int selected, GUIContent[] list, GUIStyle elementStyle) {
        return SelectionList(selected, list, elementStyle, null);
    }

    public static int SelectionList (int selected, GUIContent[] list, DoubleClickCallback callback) {
        return SelectionList(selected, list, "List Item", callback);
    }

    public static int SelectionList (int selected, GUIContent[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
        for (int i = 0; i < list.Length; i++) {
            // GetRect reserves the row in the layout on every pass, so each row gets the same
            // place in the mouse and repaint passes.
            Rect r = GUILayoutUtility.GetRect(list[i], elementStyle);
            bool hover = r.Contains(Event.current.mousePosition);

            // A press on a row selects it and consumes the event; the first click of a
            // double-click has already selected the row, so the callback receives the selected
            // index.
            if (hover && Event.current.type == EventType.MouseDown) {
                selected = i;
                Event.current.Use();
            }
            // Force double-click
            else if (hover && callback != null && Event.current.type == EventType.MouseUp && Event.current.clickCount == 2) {
                callback(i);
                Event.current.Use();
            }
            else if (Event.current.type == EventType.Repaint) {
                // Only repaint draws; a row is drawn in its on state when it matches selected.
                elementStyle.Draw(r, list[i], hover, false, i == selected, false);
            }
        }
        // The index comes back unchanged unless a row was pressed during this event, so callers
        // store the result back.
        return selected;
    }

    public static int SelectionList (int selected, string[] list) {
        return SelectionList(selected, list, "List Item", null);
    }

    public static int SelectionList (int selected, string[] list, GUIStyle elementStyle) {
        return SelectionList(selected, list, elementStyle, null);
    }

    public static int SelectionList(int selected, string[] list, DoubleClickCallback callback) {
        return SelectionList(selected, list, "List Item", callback);
    }

    public static int SelectionList (int selected, string[] list, GUIStyle elementStyle, DoubleClickCallback callback) {
        for (int i = 0; i < list.Length; i++) {
            Rect r = GUILayoutUtility.GetRect(new GUIContent(list[i]), elementStyle);
            bool hover = r.Contains(Event.current.mousePosition);

            if (hover && Event.current.type == EventType.MouseDown) {
                selected = i;
                Event.current.Use();
            }
            // Force double-click
            else if (hover && callback != null && Event.current.type == EventType.MouseUp && Event.current.clickCount == 2) {
                callback(i);
                Event.current.Use();
            }
            else if (Event.current.type == EventType.Repaint) {
                elementStyle.Draw(r, list[i], hover, false, i == selected, false);
            }
        }
        return selected;
    }
}
