/*
 * Makes a set of UIImageButtons act as tabs. Each button gets a ButtonBaseBehaviour_mono whose
 * click selects it. Selecting a button marks it pressed and every other button released, then
 * raises tabButtonChanged.
 */
using System;
using System.Collections;
using UnityEngine;

public class ImageButtonGroup
{
    public TabButtonChanged tabButtonChanged;

    public delegate void TabButtonChanged(UIImageButton tabButton);

    private ArrayList m_buttons;

    public ImageButtonGroup()
    {
        m_buttons = new ArrayList();
    }

    public ImageButtonGroup(ArrayList argButtonList)
    {
        m_buttons = argButtonList;
        foreach (UIImageButton imgButton in m_buttons)
        {
            imgButton.gameObject.AddComponent<ButtonBaseBehaviour_mono>().clickHander = new guiMouseClick(onButtonClick);
        }
        // tabButtonChanged cannot have been set yet, so this first selection of button 0 notifies
        // nobody.
        changed();
    }

    public void addButton(UIImageButton imageButton)
    {
        m_buttons.Add(imageButton);
        imageButton.gameObject.AddComponent<ButtonBaseBehaviour_mono>().clickHander = new guiMouseClick(onButtonClick);
        // Adding any button moves the selection back to the first button and raises
        // tabButtonChanged.
        changed();
    }

    public int index(UIImageButton button)
    {
        return m_buttons.IndexOf(button);
    }

    private void changed()
    {
        if (m_buttons.Count > 0)
        {
            setCurrentButton(m_buttons[0] as UIImageButton);
        }
    }
	public void setCurrentButton(int btnIndex)
	{
		// An index outside the list throws from ArrayList.
		setCurrentButton(m_buttons[btnIndex] as UIImageButton);
	}
    public void setCurrentButton(UIImageButton imageButton)
    {
        imageButton.pressedInButtonGroup = true;
        imageButton.OnPress(true);
        foreach (UIImageButton button in m_buttons)
        {
            if (button != imageButton)
            {
                button.pressedInButtonGroup = false;
                button.OnPress(false);
            }
        }
        if (tabButtonChanged != null)
        {
            tabButtonChanged(imageButton);
        }
    }

    private void onButtonClick(GameObject target)
    {
        setCurrentButton(target.GetComponent<UIImageButton>());
    }
}
