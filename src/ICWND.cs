/*
 * One window created by the library: its geometry, visibility and capture flags, and the elements
 * produced by its latest draw pass. beginNewDraw disposes and clears those elements,
 * addElementToDraw appends, and draw repaints them in order while the window is visible. Setting x
 * or y pushes the new origin to every element so their absolute rects follow the window.
 * mouseCurrentIn and getLocalMousePos provide the hit test and the window-local coordinates used
 * for mouse events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// dll window class
/// </summary>
public class ICWND
{
	//-- properties
	public int wndId;
	public int parent;
	private int _x;
	private int _y;
	public int w;
	public int h;
	public int captionHeight;
	public bool visible;
	public int nExparams;
	public IntPtr exParams;
	public bool captured;
	private List<ElementToDraw> m_elementsToDraw;
	private bool m_mouseEverIn;
	
	//-- ctor
	public ICWND(int wndId, int parent, int x, int y, int w, int h, int captionHeight, bool visible, int nExparams, IntPtr exParams)
	{
		this.wndId = wndId;
		this.parent = parent;
		this._x = x;
		this._y = y;
		this.w = w;
		this.h = h;
		this.captionHeight = captionHeight;
		this.visible = visible;
		this.nExparams = nExparams;
		this.exParams = exParams;
		this.captured = false;
		m_elementsToDraw = new List<ElementToDraw>();
		m_mouseEverIn = false;
	}
	
	//-- clear & dispose elements
	public void beginNewDraw()
	{
		foreach(ElementToDraw item in m_elementsToDraw)
		{
			// Gives each element a chance to free what it holds, such as a color block's texture,
			// before the list is cleared.
			item.removeFromWindow();
		}
		m_elementsToDraw.Clear();
	}
	
	//-- add element
	public void addElementToDraw(ElementToDraw element)
	{
		m_elementsToDraw.Add(element);
	}
	
	//-- draw
	public void draw()
	{
		if (!visible)
		{
			return;
		}
		foreach(ElementToDraw item in m_elementsToDraw)
		{
			item.draw();
		}
	}
	
	//-- mouse in
	public bool mouseEverIn
	{
		get
		{
			return m_mouseEverIn;
		}
		set
		{
			m_mouseEverIn = value;
		}
	}

	/// <summary>
	/// Bounds are inclusive on all edges: with x 10 and w 100, both 10 and 110 count as inside.
	/// </summary>
	public bool mouseCurrentIn(Vector2 mousePos)
	{
		return (mousePos.x >= x && mousePos.x <= (x + w) &&
		        mousePos.y >= y && mousePos.y <= (y + h));
	}

	/// <summary>
	/// Example: a window at (10, 20) with the mouse at (15, 30) gives (5, 10).
	/// </summary>
	public Vector2 getLocalMousePos(Vector2 mousePos)
	{
		return new Vector2(mousePos.x - x, mousePos.y - y);
	}
	
	//-- x, y
	public int x
	{
		get
		{
			return _x;
		}
		set
		{
			_x = value;
			foreach(ElementToDraw item in m_elementsToDraw)
			{
				item.parentXChanged(_x);
			}
		}
	}
	
	public int y
	{
		get
		{
			return _y;
		}
		set
		{
			_y = value;
			foreach(ElementToDraw item in m_elementsToDraw)
			{
				item.parentYChanged(_y);
			}
		}
	}
}
