/*
 * Single shared manager that lets only one special weapon fire at a time. PlayRequest fires at
 * once when the pullpar is Idle, this manager is IDLE and no boss is READY; otherwise it queues
 * the request, up to 8, and adds a marker sprite to the left panel. Firing syncs the local player,
 * sends a cannon request package and switches weapon. The manager then stays BUSY until the weapon
 * calls OnFireEnd, which returns it to IDLE, picks what runs next and removes the newest marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialEnergyManager
{
    private class SpecialEnergyRequest : IRequestCommand
    {
        private Weapon_E m_type;
        public SpecialEnergyRequest(Weapon_E type)
        {
            m_type = type;
        }
        /// <summary>
        /// Goes back through PlayRequest, so the firing conditions are checked again and a request
        /// that still cannot fire is queued anew.
        /// </summary>
        public void exec()
        {
            SpecialEnergyManager.instance.PlayRequest(m_type);
        }
    }
    private RequestQueue m_requestQueue;
    private SpecialEnergy_E m_state;
    private static readonly SpecialEnergyManager s_instance = null;
    private static readonly byte[] c_staticLocker = new byte[] { };

    private SpecialEnergyManager()
    {
        m_requestQueue = new RequestQueue();
        m_cannonSprCount = new List<GameObject>();
    }

    /// <summary>
    /// Builds the single instance the first time the type is used; the instance property returns
    /// it.
    /// </summary>
    static SpecialEnergyManager()
    {
        if (s_instance == null)
        {
            lock (c_staticLocker)
            {
                if (s_instance == null)
                    s_instance = new SpecialEnergyManager();
            }
        }
    }

    public void Init()
    { }

    public void PlayRequest(Weapon_E type)
    {
        if (GameKernalObjects.s_pullpar.GetCurState() == PullparState.Idle && m_state == SpecialEnergy_E.IDLE && MonsterManager.instance.BossState != BossState_E.READY)
        {
            if (TipsConfig.instance.mFtSpecialEnergy)
            {//新手指引
                TipsConfig.instance.mFtSpecialEnergy = false;
                GameTips.instance.Show(GameTips.GameTips_E.FtSpecialEnergy, NGUIPanelObjects.s_centerPanel, new Vector3(-390.9114f, 27.58f, -0.5f), 7);
            }


            PlayerInfo pi = GameStatics.instance.getLocalPlayer();
            if (pi != null)
            {
                pi.syncDataToServer(GameKernalObjects.remoteConnection);
            }

            IPCPackageWritter ipcPackage = new IPCPackageWritter(GlobalFrame.MDM_GF_GAME, CMD_CoinPusher.SUB_C_CANNON_REQUEST);
            GameKernalObjects.remoteConnection.sendRemotePackage(ipcPackage);

            WeaponManager.ChangeWeapon(type);
            m_state = SpecialEnergy_E.BUSY;
            IWeapon sp_weapon = WeaponManager.GetWeaponByType(type);
            // OnFireEnd is what sets m_state back to IDLE, so without this hook every later
            // request would only be queued.
            sp_weapon.m_fireEnd = OnFireEnd;
        }
        else
        {
            // At 8 waiting requests, a further request is dropped and gets no marker.
            if (m_requestQueue.requestCount() >= 8)
            {
                return;
            }

            m_requestQueue.addRequest(new SpecialEnergyRequest(type));
            // The marker is placed before m_cannonCount grows, so the first sits at y 50, the
            // second at 35 and the third at 20.
            showCannonCount();
            m_cannonCount++;
        }
    }

    public SpecialEnergy_E GetCurState()
    {
        return m_state;
    }

    public int GetCount()
    {
        return m_requestQueue.requestCount();
    }

    private void OnFireEnd()
    {
        m_state = SpecialEnergy_E.IDLE;

        // The next step goes by priority: the boss coroutine first, then a queued request, else
        // the pullpar's next state.
        if (MonsterManager.instance.BossState == BossState_E.READY)
        {//如果是boss出现的换武器流程
            GameKernalObjects.s_pullpar.StartCoroutine("waitToSendBossReady");
        }
        else if (!m_requestQueue.isEmpty())
        {//如果当前队列不为空，执行下一个换武器功能
            m_requestQueue.doNextRequest();
        }
        else
        {//执行拉霸游戏的下一状态，保证变为idle后一定执行下一个状态
            GameKernalObjects.s_pullpar.DoNext();
        }

        // Removes the marker that was added last.
        if (m_cannonCount > 0)
        {
            m_cannonCount--;
            GameObject.Destroy(m_cannonSprCount[m_cannonSprCount.Count - 1]);
            m_cannonSprCount.RemoveAt(m_cannonSprCount.Count - 1);
        }



    }

    /// <summary>
    /// Runs the next queued request without checking state; its exec still passes through
    /// PlayRequest's checks.
    /// </summary>
    public void DoNext()
    {
        if (!m_requestQueue.isEmpty())
        {//如果当前队列不为空，执行下一个换武器功能
            m_requestQueue.doNextRequest();
        }
    }

    private const float StartX = -495.1944f;
    private const float StartY = 50f;
    private const float OffsetY = 15f;
    private List<GameObject> m_cannonSprCount;

    private void showCannonCount()
    {
        GameObject sprCount = NGUIComponentFactory.createSprite<UISprite>(NGUIPanelObjects.s_leftPanel,
                                                    "bullet" + GetCount().ToString(),
                                                    GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas,
                                                    "speBullet",
                                                    new Vector3(StartX, StartY - m_cannonCount * OffsetY, 14f),
                                                    UIWidget.Pivot.Center,
                                                    true);
        m_cannonSprCount.Add(sprCount);
    }
    private int m_cannonCount = 0;
    public static SpecialEnergyManager instance { get { return s_instance; } }
}
