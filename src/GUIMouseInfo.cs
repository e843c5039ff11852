/*
 * Callback signatures for GUI mouse events; drag passes a movement delta, down and up a position.
 */
using UnityEngine;

public delegate void guiMouseClick(GameObject target);
public delegate void guiMouseDown(GameObject target, Vector2 curPos);
public delegate void guiMouseDrag(GameObject target, Vector2 curDelta);
public delegate void guiMouseUp(GameObject target, Vector2 curPos);
