/*
 * Keeps a list of GameObjects without duplicates and treats them as tabs: select activates one and
 * deactivates the rest, and setPosition moves them all to one local position.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectTab
{

    private List<GameObject> m_goList;

    public GameObjectTab()
    {
        m_goList = new List<GameObject>();
    }

    public void addGameObject(GameObject go)
    {
        if (m_goList.IndexOf(go) != -1)
            return;

        m_goList.Add(go);
    }

    public void select(GameObject go)
    {
        // The chosen object is activated even if it was never added.
        NGUITools.SetActive(go, true);
        foreach (GameObject g in m_goList)
        {
            if (g != go)
            {
                NGUITools.SetActive(g, false);
            }
        }
    }

    public void setPosition(Vector3 pos)
    {
        foreach (GameObject go in m_goList)
        {
            go.transform.localPosition = pos;
        }
    }
}
