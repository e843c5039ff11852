/*
 * Keeps a scrolling number display in step with the handsel value. On each HandselChanged
 * notification, param is unboxed as a ulong into the ScrollNumGroupBehaviour on the same object.
 */
using UnityEngine;

public class HandselPanelBehaviour : GameBehaviour, IGameInfoSubscriber 
{
    ScrollNumGroupBehaviour m_scrollNumGroup;

    protected override void Awake() 
    {
        base.Awake();
        m_gameStatistic.addGameInfoSubscriber(this);
        m_scrollNumGroup = base.gameObject.GetComponent<ScrollNumGroupBehaviour>();
    }

    public void gameInfoChanged(int chairID, GameInfoChangeTypeCode typCode, object param = null)
    {
        if (typCode == GameInfoChangeTypeCode.HandselChanged)
        {
            // param must be a boxed ulong; any other boxed type makes this cast throw.
            m_scrollNumGroup.currentValue = (ulong)param;
        }
    }
}
