/*
 * Manages a fixed set of panels for the other players at the table and the screen position of each
 * slot. Panels are found by matching a chair's user data against them. A new user fills the first
 * free panel. hidePlayerEnd swaps a freed panel with the last occupied panel after it, so occupied
 * panels move toward the front slots. Each panel gets a back reference to this object.
 */
using UnityEngine;
using static GlobalDef;
using System;

public class TablePlayers
{
    private TablePlayerPanel[] m_playerPanels;
    /// <summary>
    /// m_fixedPos[i] is the position of slot i, taken once at construction; panels move between
    /// slots, but the slot positions stay fixed.
    /// </summary>
    private Vector3[] m_fixedPos;

	public TablePlayers(TablePlayerPanel[] argvPlayerPanels)
	{
        m_playerPanels = argvPlayerPanels;

        /**
         * 若节点是动态插入 则需要调用节点的.transform.localPosition
         * */
        m_fixedPos = new Vector3[argvPlayerPanels.Length];
		int index = 0;
		foreach (var item in m_playerPanels) {
			item.tablePlayers = this;
            m_fixedPos[index++] = item.transform.localPosition;
        }
	}

    public TablePlayerPanel getPlayerPanel(int chairid)
    {
        // Returns null when the chair has no valid player or when no panel holds that user.
        var player = GameStatics.instance.getPlayerInfo(chairid);
        if (player != null && player.valid)
		{
			var userData = player.userData;
			foreach (var panel in m_playerPanels) {
				if (panel.isUser(userData)) {
					return panel;
				}
			}
		}
		return null;
    }

    public int indexOf(TablePlayerPanel panel)
    {
        // Returns the panel's current slot, or -1 if the panel is not in the array.
        return Array.IndexOf(m_playerPanels, panel);        
    }

	public void showPlayer(tagUserData userData)
	{
		foreach (var panel in m_playerPanels) {
			if (!panel.valid)
			{
				panel.showUser(userData);
				break;
			}
		}
	}

	public void hidePlayer(tagUserData userData)
	{
		foreach (var panel in m_playerPanels) {
			// Does not stop at the first match: every valid panel holding this user is hidden.
			if (panel.valid && panel.isUser(userData))
			{
				panel.hide();
			}
		}
	}

    public void hidePlayerEnd(TablePlayerPanel panel)
    {
        int idx = Array.IndexOf(m_playerPanels, panel);

        TablePlayerPanel footPanel = null;
        int i = m_playerPanels.Length - 1;
        // Scans backward, down to the slot just after the freed one, for the last occupied panel;
        // if none is found, every occupied panel is already ahead of it and nothing moves.
        for (; i > idx; i--)
        {
            if (m_playerPanels[i].valid)
            {
                footPanel = m_playerPanels[i];
                break;
            }
        }
        if (footPanel == null)
        {
            return;
        }

        // Example: with A, B and C valid in slots 0 to 2 and A freed, C takes slot 0 and moves
        // there, while A jumps directly to slot 2's position.
        m_playerPanels[idx] = footPanel;
        m_playerPanels[i] = panel;

        panel.transform.localPosition = m_fixedPos[i];
        footPanel.move(m_fixedPos[idx]);
    }
}
