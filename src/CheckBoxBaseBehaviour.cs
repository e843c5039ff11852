/*
 * Forwards NGUI's OnActivate message to a single handler, passing this object's UICheckbox and its
 * new state. The setter replaces the handler rather than adding to it, and uiTag starts at -1.
 */
using UnityEngine;

public class CheckBoxBaseBehaviour : MonoBehaviour
{
	checkBoxStateChange m_handler;
	int m_tag;
	
	void Awake()
	{
		m_handler = null;
		m_tag = -1;
	}

    void OnActivate(bool state)
    {
        if ((m_handler != null))
        {
            m_handler(this.gameObject.GetComponent<UICheckbox>(), state);
        }
    }

	public checkBoxStateChange checkBoxStateHandler
	{
		set
		{
			this.m_handler = value;
		}
	}
	
	public int uiTag
	{
		set
		{
			m_tag = value;
		}
		get
		{
			return m_tag;
		}
	}
	
		
}
