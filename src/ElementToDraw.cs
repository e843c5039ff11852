/*
 * Base for the items a window draws. It stores an offset relative to its owner and an absolute
 * destination rect, which parentXChanged and parentYChanged recompute when the owner moves.
 * Subclasses override draw and removeFromWindow.
 */
using UnityEngine;

/// <summary>
/// element to draw base class
/// </summary>
public class ElementToDraw
{
	protected ICWND m_owner;
	protected Rect m_destRect;
	protected int m_x;
	protected int m_y;
	
	//-- ctor
	public ElementToDraw(ICWND owner, int x, int y, int width, int height)
	{
		m_owner = owner;
		m_x = x;
		m_y = y;
		m_destRect.Set(m_x + m_owner.x, m_y + m_owner.y, width, height);
	}
	
	//-- draw
	public virtual void draw()
	{
	}
	
	public void parentXChanged(int newX)
	{
		m_destRect.x = newX + m_x;
	}
	
	public void parentYChanged(int newY)
	{
		m_destRect.y = newY + m_y;
	}
	
	public virtual void removeFromWindow()
	{
	}
}
