/*
 * Forwards NGUI's mouse messages on this object (click, right click, hover in and out, press and
 * release, drag) to delegates that other code registers through the properties. NGUI calls
 * OnClick, OnHover, OnPress and OnDrag by name. When a delegate is set, each of them passes on
 * this GameObject, plus the mouse position or the drag delta. Every setter adds to the existing
 * chain with +=, so assigning twice makes both handlers run, and no setter replaces or removes
 * one.
 */
using UnityEngine;

public class ButtonBaseBehaviour_mono : MonoBehaviour 
{
	protected guiMouseClick m_clickHandler;
	protected guiMouseClick m_rightClickHandler;
	protected guiMouseClick m_hoverOverHandler;
	protected guiMouseClick m_hoverOutHandler;
	protected guiMouseClick m_releaseHandler;
	protected guiMouseDrag m_dragHandler;
	protected guiMouseDown m_mouseDownHandler;
	protected guiMouseUp m_mouseUpHandler;

	// Use this for initialization
	void Awake () 
	{
		m_clickHandler = null;
	}

	void OnClick()
	{
		// NGUI uses -1 for the left mouse button and -2 for the right, so touches and other
		// buttons match neither branch and are ignored.
		if(UICamera.currentTouchID == -1)
		{
			if(m_clickHandler != null)
				m_clickHandler(gameObject);
		}
		else if(UICamera.currentTouchID == -2)
		{
			if(m_rightClickHandler != null)
				m_rightClickHandler(gameObject);
		}
	}
	
	// Called when the mouse hovers over the game object.
	void OnHover (bool isOver) 
	{
		if(isOver)
		{
			if(m_hoverOverHandler != null)
				m_hoverOverHandler(gameObject);
		}
		else if(!isOver)
		{
			if(m_hoverOutHandler != null)
				m_hoverOutHandler(gameObject);
		}
	}
	void OnPress(bool isDown)
	{
		if(!isDown)
		{
			// The position passed on is the screen-space Input.mousePosition, not an NGUI touch
			// position.
			if(m_mouseUpHandler != null)
				m_mouseUpHandler(gameObject, Input.mousePosition);
		}
		else if(m_mouseDownHandler != null)
			m_mouseDownHandler(gameObject, Input.mousePosition);
	}
	
	void OnDrag(Vector2 curDelta)
	{
		if(m_dragHandler != null)
			m_dragHandler(gameObject, curDelta);
	}
	
	public guiMouseClick clickHander
	{
		set
		{
			m_clickHandler += value;
		}
		get
		{
			return m_clickHandler;
		}
	}
	
	
	public guiMouseClick rightClickHandler
	{
		set
		{
			m_rightClickHandler += value;
		}
	}

	public guiMouseClick hoverOver
	{
		set
		{
			m_hoverOverHandler += value;
		}
		get
		{
			return m_hoverOverHandler;
		}
	}
	
	public guiMouseClick hoverOut
	{
		set
		{
			m_hoverOutHandler += value;
		}
		get
		{
			return m_hoverOutHandler;
		}
	}
	
	public guiMouseClick release
	{
		set
		{
			m_releaseHandler += value;
		}
	}

	public guiMouseDrag dragHander
	{
		set
		{
			m_dragHandler += value;
		}
		get
		{
			return m_dragHandler;
		}
	}	
	
	public guiMouseDown mouseDownHander
	{
		set
		{
			m_mouseDownHandler += value;
		}
		get
		{
			return m_mouseDownHandler;
		}
	}	
	public guiMouseUp mouseUpHander
	{
		set
		{
			m_mouseUpHandler += value;
		}
		get
		{
			return m_mouseUpHandler;
		}
	}	
}
