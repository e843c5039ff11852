/*
 * Links tab buttons to content panels. addTabPair registers each pair. When the ImageButtonGroup
 * reports a selected button, the matching panel is activated, every other registered panel is
 * deactivated, and tabChanged is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TabContainer
{
    public delegate void TabChanged(UIImageButton tabButton, UIPanel panel);
    public TabChanged tabChanged;

    private ImageButtonGroup m_buttonGroup;
    private ArrayList m_tabContents;
    private Dictionary<UIImageButton, UIPanel> m_tabMap;

    public TabContainer()
    {
        m_buttonGroup = new ImageButtonGroup();
        m_buttonGroup.tabButtonChanged = tabButtonChanged;

        m_tabContents = new ArrayList();

        m_tabMap = new Dictionary<UIImageButton, UIPanel>();
    }

    public void addTabPair(UIImageButton tabButton, UIPanel tabContent)
    {
        m_tabContents.Add(tabContent);
        m_buttonGroup.addButton(tabButton);

        // Dictionary.Add throws if the same button is added twice.
        m_tabMap.Add(tabButton, tabContent);
    }

    private void tabButtonChanged(UIImageButton tabButton)
    {
        UIPanel content;
        // A button without a registered panel is ignored and raises no event.
        if (m_tabMap.TryGetValue(tabButton, out content))
        {
            NGUITools.SetActive(content.gameObject, true);

            foreach (UIPanel otherContent in m_tabContents)
            {
                if (otherContent != content)
                {
                    NGUITools.SetActive(otherContent.gameObject, false);
                }
            }

            if (tabChanged != null)
            {
                tabChanged(tabButton, content);
            }
        }
    }
}
