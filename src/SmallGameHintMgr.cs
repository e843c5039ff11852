using UnityEngine;


/// <summary>
/// Serializes drop-item notices so that only one plays at a time; later requests wait in a queue
/// until the current notice calls CurHintFinished.
/// </summary>
public class SmallGameHintMgr : MonoBehaviour
{
    private enum State_E {
        IDLE,
        BUSY
    };

    private SuperCannonHint m_superCannonHint = null;
    private DoubleAttackHint m_doubleAttackHint = null;
    private PushAllHint m_pushAllHint = null;
    private OtherSmallGameDropHint m_otherHint = null;//followed the special weapon hint main script.
    private BarrierUpHint m_barrierUpHint = null;
    private AutoAttackHint m_autoAttackHint = null;
    private GetGoldCoinHint m_getGoldCoinHint = null;
    private GetCrystalHint m_getCrystalHint = null;
    private GetGameCoinHint m_getGameCoinHint = null;
    private GetCardChipHint m_cradChipHint = null;

    /// <summary>
    /// Holds HintReuqest commands that arrive while a notice is playing; each one replays
    /// PlayHintRequest with the same type, time and number.
    /// </summary>
    private RequestQueue m_hintQueue = null; //functions requet queue class see Com.cs.

    /// <summary>
    /// This class is command mode.
    /// Store hint callBack functions in the class.
    /// </summary>
    private class HintReuqest : IRequestCommand
    {
        private SmallGameHintMgr m_hitMgr = null;
        private DropItemSubType m_type;
        private float m_stayTime;
        private int m_num;

        public HintReuqest(SmallGameHintMgr mgr, DropItemSubType type, float time, int num)
        {
            m_hitMgr = mgr;
            m_type = type;
            m_stayTime = time;
            m_num = num;
        }

        public void exec()
        {
            // Replaying goes through the same checks as a fresh request, so a request dequeued
            // while the manager is still BUSY is queued again.
            m_hitMgr.PlayHintRequest(m_type, m_stayTime, m_num);
        }
    }

    //variables.
    private SmallGameHintMgr.State_E m_state; //At certain moment, only allow one special weapon hint exist. So can't hints same time.
    private Ihint m_curHint = null;

    private GameObject m_specialEnergy;
    private GameObject m_speEnerFrame;

    void Awake() {
        m_state = State_E.IDLE; //Have not exuecute hint functions.
        m_hintQueue = new RequestQueue(); //uncertainty count, so use dynamic allocation.

        // Static registration; a second instance would overwrite this reference.
        GameKernalObjects.s_smallGameHintsMgr = this; //only exist one in game prepare scene.
    }

	void Start () {
        // The energy objects are looked up by their scene names; renaming them in the scene leaves
        // these fields null, and the Hide/Show methods below then fail.
        m_specialEnergy = GameObject.Find("FilledSprite (energy)");
        m_speEnerFrame = GameObject.Find("Sprite (special energy)");

        //Create several components for class SmallGameHintMgr.
        //NOTE : The same component type can not add repeatly in same object.
        m_superCannonHint = gameObject.AddComponent<SuperCannonHint>();
        m_superCannonHint.OnInit(this);

        m_doubleAttackHint = gameObject.AddComponent<DoubleAttackHint>();
        m_doubleAttackHint.OnInit(this);

        m_otherHint = gameObject.AddComponent<OtherSmallGameDropHint>();
        m_otherHint.OnInit(this);

        m_pushAllHint = gameObject.AddComponent<PushAllHint>();
        m_pushAllHint.OnInit(this);

        m_barrierUpHint = gameObject.AddComponent<BarrierUpHint>();
        m_barrierUpHint.OnInit(this);

        m_autoAttackHint = gameObject.AddComponent<AutoAttackHint>();
        m_autoAttackHint.OnInit(this);

        m_getGoldCoinHint = gameObject.AddComponent<GetGoldCoinHint>();
        m_getGoldCoinHint.OnInit(this);

        m_getCrystalHint = gameObject.AddComponent<GetCrystalHint>();
        m_getCrystalHint.OnInit(this);

        m_getGameCoinHint = gameObject.AddComponent<GetGameCoinHint>();
        m_getGameCoinHint.OnInit(this);


        m_cradChipHint = gameObject.AddComponent<GetCardChipHint>();
        m_cradChipHint.OnInit(this);
	}
	
	void Update () {
	}

    /// <summary>
    /// Create a request with  give different params and add it to handle queue.
    /// </summary>
    /// <param name="type"> item type</param>
    /// <param name="time"> hint time</param>
    public void PlayHintRequest(DropItemSubType type, float time, int num=0) {

        // Requests are dropped, not queued, while either of these flags is set.
        if (LoadHandselGame.s_IsEnable) {
            return;
        }

        if (Com.IS_INIT_DESKTOP) {
            return;
        }

        if ( m_state == State_E.IDLE ) {

            // The energy bar is dimmed only when the first notice of a run starts; queued notices
            // that follow keep it dimmed until the queue drains.
            if ( m_hintQueue.isEmpty() ) {
                HideSepcialEnergy();
            }

            m_curHint = null;

            if (type == DropItemSubType.DropItemSubType_SuperCannon) {
                m_curHint = m_superCannonHint;
                m_curHint.OnEnter(time);
            } else if ( type == DropItemSubType.DropItemSubType_DoubleAttack_5 || type == DropItemSubType.DropItemSubType_DoubleAttack_10) {
                m_curHint = m_doubleAttackHint;
                m_curHint.OnEnter(time);
            } else if (type == DropItemSubType.DropItemSubType_AutoAttack_10 || type == DropItemSubType.DropItemSubType_AutoAttack_30) {
                m_curHint = m_autoAttackHint;
                m_curHint.OnEnter(time);
            } else if (type == DropItemSubType.DropItemSubType_GameCoins) {
                m_curHint = m_getGameCoinHint;
                // For coin, gold and crystal notices, the count is passed in place of the time
                // parameter.
                m_curHint.OnEnter(num);//here give parameter time as money number.
            } else if (type == DropItemSubType.DropItemSubType_GoldCoin) {
                m_curHint = m_getGoldCoinHint;
                m_curHint.OnEnter(num);
            } else if (type == DropItemSubType.DropItemSubType_Crystal) {
                m_curHint = m_getCrystalHint;
                m_curHint.OnEnter(num);
            } else if (type == DropItemSubType.DropItemSubType_ClearPush) {
                m_curHint = m_pushAllHint;
                m_pushAllHint.OnEnter(time);
            } else if (type == DropItemSubType.DropItemSubType_BarrierUp) {
                m_curHint = m_barrierUpHint;
                m_curHint.OnEnter(time);
            } else if (type == DropItemSubType.DropItemSubType_PullparNextLayer) {
                // For any other layer value no notice is started, and the manager returns to IDLE
                // below.
                if (Pullpar.s_curLayer == PullarLayer_E.OutLayer) {
                    m_curHint = m_otherHint;
                    m_curHint.SetSprite("get_centre", string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                    m_curHint.OnEnter(1f);
                } else if (Pullpar.s_curLayer == PullarLayer_E.MidLayer) {
                    m_curHint = m_otherHint;
                    m_curHint.SetSprite("get_inside", string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                    m_curHint.OnEnter(1f);
                }
            } else if ( type == DropItemSubType.DropItemSubType_PullparLastLayer ) {
                m_curHint = m_otherHint;
                m_curHint.SetSprite("get_return centre", string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                m_curHint.OnEnter(1.0f);
            }else if ( type == DropItemSubType.DropItemSubType_FlyCoin) {
                m_curHint = m_otherHint;
                m_curHint.SetSprite("get_flygold", string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                m_curHint.OnEnter(1.0f);
            }else if ( type == DropItemSubType.DropItemSubType_Jackpot ) {
                m_curHint = m_otherHint;
                m_curHint.SetSprite("get_room lottery", string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                m_curHint.OnEnter(1.0f);
            }else if ( type == DropItemSubType.DropItemSubType_Unknown ) {
                // num carries the box type here; any value other than the silver box shows the
                // gold box sprite.
                string name = (num == (int)Box.BoxType.BOX_SILVER_BOX) ? "get_silverbox" : "get_goldbox";

                m_curHint = m_otherHint;
                m_curHint.SetSprite(name, string.Empty, GameKernalObjects.s_guiImplMgr.m_foundationUIAtlas);
                m_curHint.OnEnter(1.0f);
            } else if (type == DropItemSubType.DropItemSubType_ClientItem) {
				// Card chip types not listed here start no notice, and the manager returns to
				// IDLE below.
				switch(num)
				{
				case SmallGameItemType.SMALLGAME_ITEM_CHIP_AQUARIUM:
				case SmallGameItemType.SMALLGAME_ITEM_CHIP_E9:
				case SmallGameItemType.SMALLGAME_ITEM_CHIP_EDDIE:
                    m_curHint = m_cradChipHint;
                    m_curHint.OnEnter(time);
					break;
				default:
					break;
				}
            }
            // The manager waits for CurHintFinished to return to IDLE; when no branch picked a
            // notice, it is finished at once.
            m_state = State_E.BUSY;
            if (m_curHint == null) {
                CurHintFinished();
            }
        }
        else {
            m_hintQueue.addRequest(new HintReuqest(this, type, time, num));
        }

    }

    /// <summary>
    /// when current hint finish, change the state to IDLE,
    /// and let next hit to handle if HintQueue had elements.
    /// </summary>
    public void CurHintFinished() {
        if (m_curHint != null) {
            m_curHint.OnExit();
        }

        // IDLE is set before the next request runs so that the dequeued request starts at once
        // instead of being queued again.
        m_state = State_E.IDLE;

        if (!m_hintQueue.isEmpty()) {
            m_hintQueue.doNextRequest();
        }
        else {
            // The energy bar brightens again only after the queue is empty.
            ShowSpecialEnergy();
        }
    }

    /// <summary>
    /// If occur condition that let current hint don't necessary played out,
    /// control some hints to end quickly. 
    /// Important : Only activedly button click let hint forced end can invoke this method.
    /// </summary>
    /// <param name="type">Drop items type</param>
    public void ForceStopHint(DropItemSubType type) {
        if (type == DropItemSubType.DropItemSubType_SuperCannon) {
            m_superCannonHint.OnForceStop();
        }
        else if (type == DropItemSubType.DropItemSubType_DoubleAttack_5 || type == DropItemSubType.DropItemSubType_DoubleAttack_10) {
            m_doubleAttackHint.OnForceStop();
        } else if (type == DropItemSubType.DropItemSubType_GameCoins) {
            m_otherHint.OnForceStop();
        } else if (type == DropItemSubType.DropItemSubType_GoldCoin) {
            m_otherHint.OnForceStop();
        }
    }

    /// <summary>
    /// Fades the energy fill and its frame from white to dark grey.
    /// </summary>
    public void HideSepcialEnergy() {
        m_specialEnergy.GetComponent<TweenColor>().from = Color.white;
        m_specialEnergy.GetComponent<TweenColor>().to = new Color(0.2470588f, 0.2470588f, 0.2470588f, 1.0f);
        m_specialEnergy.GetComponent<TweenColor>().Reset();
        m_specialEnergy.GetComponent<TweenColor>().Play(true);

        m_speEnerFrame.GetComponent<TweenColor>().from = Color.white;
        m_speEnerFrame.GetComponent<TweenColor>().to = new Color(0.2470588f, 0.2470588f, 0.2470588f, 1.0f);
        m_speEnerFrame.GetComponent<TweenColor>().Reset();
        m_speEnerFrame.GetComponent<TweenColor>().Play(true);
    }

    /// <summary>
    /// The reverse of HideSepcialEnergy: fades from dark grey back to white.
    /// </summary>
    public void ShowSpecialEnergy() {
        m_specialEnergy.GetComponent<TweenColor>().from = new Color(0.2470588f, 0.2470588f, 0.2470588f, 1.0f);
        m_specialEnergy.GetComponent<TweenColor>().to = Color.white;
        m_specialEnergy.GetComponent<TweenColor>().Reset();
        m_specialEnergy.GetComponent<TweenColor>().Play(true);

        m_speEnerFrame.GetComponent<TweenColor>().from = new Color(0.2470588f, 0.2470588f, 0.2470588f, 1.0f);
        m_speEnerFrame.GetComponent<TweenColor>().to = Color.white;
        m_speEnerFrame.GetComponent<TweenColor>().Reset();
        m_speEnerFrame.GetComponent<TweenColor>().Play(true);
    }
}
