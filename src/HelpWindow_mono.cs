/*
 * Builds a tabbed help window once its resources are loaded: a background, a close button, two
 * buttons that open web pages, seven tab buttons, left and right page buttons, and a list of
 * content panels created in the same order as the tabs. Clicking tab i makes panel i current and
 * visible, hides the others, and shows the page buttons only if that panel has two or more
 * sprites. The page buttons then step through the current panel's sprites, so m_curPanelIndex is
 * the state shared between the tab and page handlers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class HelpWindow_mono : WindowBaseBehaviour_mono
{
	private UIAtlas m_commonAtlas;
	private UIAtlas m_helpAtlas;
	/// <summary>
	/// Panel i is shown by tab button i in m_btnList, so both lists must be built in the same
	/// order.
	/// </summary>
	private List<HelpPanel> m_panelsList;

	private GameObject m_uiPanel;
	private GameObject m_pullarPanel;
	private GameObject m_handselPanel;
	private List<GameObject> m_btnList;
	private int m_curPanelIndex;
	private GameObject m_turnLeftBtn;
	private GameObject m_turnRightBtn;
	
	/// <summary>
	/// One help page: a panel holding sprites at the same spot, at most one of them active, picked
	/// by a cursor.
	/// </summary>
	private class HelpPanel
	{
		public GameObject m_parentPanel;
		public List<GameObject> m_spriteList;
		private int m_curSprite;

		/// <summary>
		/// Makes one sprite per name, then sets the cursor to -1 so NextSprite moves it to 0 and
		/// shows only the first. A null array leaves m_spriteList null, which the other methods
		/// treat as no pages; an empty array leaves the cursor at -1 and nothing shown.
		/// </summary>
		virtual public void Init(GameObject parent, string panelName, string[] sprites, UIAtlas atlas)
		{
			m_parentPanel = NGUIComponentFactory.createPanel(parent, panelName, Vector3.zero);
			if(sprites == null)
				return;
			m_spriteList = new List<GameObject>();
			for(int i = 0; i < sprites.Length; ++i)
			{
				GameObject sprite = NGUIComponentFactory.createSprite<UISprite>(m_parentPanel, sprites[i], atlas, sprites[i], new Vector3(0, 0, -1));
				m_spriteList.Add(sprite);
			}
			m_curSprite = -1;
			NextSprite();
		}

		/// <summary>
		/// Clamps at the last sprite instead of wrapping: with 3 sprites, index 2 stays 2.
		/// </summary>
		virtual public void NextSprite()
		{
			if(m_spriteList == null)
				return;
			++m_curSprite;
			if(m_curSprite >= m_spriteList.Count)
				m_curSprite = m_spriteList.Count - 1;
			
			setSpriteActive();
		}

		/// <summary>
		/// Clamps at the first sprite.
		/// </summary>
		virtual public void PreviousSprite()
		{
			if(m_spriteList == null)
				return;
			--m_curSprite;
			if(m_curSprite < 0)
				m_curSprite =0;
			
			setSpriteActive();
		}

		/// <summary>
		/// Decides whether the window shows the page buttons for this panel.
		/// </summary>
		virtual public bool IsNeedTurnPage()
		{
			if(m_spriteList == null)
				return false;
			if(m_spriteList.Count < 2)
				return false;
			return true;
		}

		private void setSpriteActive()
		{
			for(int i = 0; i < m_spriteList.Count; ++i)
			{
				if(i == m_curSprite)
					m_spriteList[i].SetActive(true);
				else
					m_spriteList[i].SetActive(false);
			}
		}
	}
	
	
	
	/// <summary>
	/// Has no pages: its Init skips the base Init, so m_spriteList stays null and the page buttons
	/// stay hidden. It instead lays out four image buttons in a row 100 units apart, each paired
	/// with a hidden text sprite shown only while its button is hovered.
	/// </summary>
	private class SpecialGamePanel : HelpPanel
	{
		private GameObject m_smallLionText;
		private GameObject m_bigLionText;
		private GameObject m_flyPigText;
		private GameObject m_flyGoldCoinText;

		override public void Init(GameObject parent, string panelName, string[] sprites, UIAtlas atlas)
		{
			m_parentPanel = NGUIComponentFactory.createPanel(parent, panelName, Vector3.zero);

			// All four texts share this position, so only the hovered button's text appears there.
			m_smallLionText = NGUIComponentFactory.createSprite<UISprite>(m_parentPanel, "smallLionText", atlas, "sg_smallLionText", new Vector3(-100.328f, 0, -1));
			m_smallLionText.SetActive(false);

			ButtonBaseBehaviour_mono button;
			button = NGUIComponentFactory.createImageButton(m_parentPanel, "smallLion", atlas, "sg_smallLion1", "sg_smallLion2", "sg_smallLion2"
														, new Vector3(1,1,1), new Vector3(-185.328f, 130.572f, -1)).AddComponent<ButtonBaseBehaviour_mono>();
			button.hoverOver = delegate(GameObject target)
			{
				m_smallLionText.SetActive(true);
			};
			button.hoverOut = delegate(GameObject target)
			{
				m_smallLionText.SetActive(false);
			};
			
			
			m_bigLionText = NGUIComponentFactory.createSprite<UISprite>(m_parentPanel, "bigLionText", atlas, "sg_bigLionText", new Vector3(-100.328f, 0, -1));
			m_bigLionText.SetActive(false);

			button = NGUIComponentFactory.createImageButton(m_parentPanel, "bigLion", atlas, "sg_bigLion1", "sg_bigLion2", "sg_bigLion2"
														, new Vector3(1,1,1), new Vector3(-85.328f, 130.572f, -1)).AddComponent<ButtonBaseBehaviour_mono>();
			button.hoverOver = delegate(GameObject target)
			{
				m_bigLionText.SetActive(true);
			};
			button.hoverOut = delegate(GameObject target)
			{
				m_bigLionText.SetActive(false);
			};
			
			m_flyPigText = NGUIComponentFactory.createSprite<UISprite>(m_parentPanel, "flyPigText", atlas, "sg_flyPigText", new Vector3(-100.328f, 0, -1));
			m_flyPigText.SetActive(false);

			button = NGUIComponentFactory.createImageButton(m_parentPanel, "flyPig", atlas, "sg_flyPig1", "sg_flyPig2", "sg_flyPig2"
														, new Vector3(1,1,1), new Vector3(15.328f, 130.572f, -1)).AddComponent<ButtonBaseBehaviour_mono>();
			button.hoverOver = delegate(GameObject target)
			{
				m_flyPigText.SetActive(true);
			};
			button.hoverOut = delegate(GameObject target)
			{
				m_flyPigText.SetActive(false);
			};
			
			m_flyGoldCoinText = NGUIComponentFactory.createSprite<UISprite>(m_parentPanel, "flyGoldCoinText", atlas, "sg_flyGoldCoinText", new Vector3(-100.328f, 0, -1));
			m_flyGoldCoinText.SetActive(false);

			button = NGUIComponentFactory.createImageButton(m_parentPanel, "flyGoldCoin", atlas, "sg_flyGoldCoin1", "sg_flyGoldCoin2", "sg_flyGoldCoin2"
														, new Vector3(1,1,1), new Vector3(115.328f, 130.572f, -1)).AddComponent<ButtonBaseBehaviour_mono>();
			button.hoverOver = delegate(GameObject target)
			{
				m_flyGoldCoinText.SetActive(true);
			};
			button.hoverOut = delegate(GameObject target)
			{
				m_flyGoldCoinText.SetActive(false);
			};
		}
	}


	protected override void Awake()
	{
		base.Awake();
		gameObject.GetComponent<UIAnchor>().depthOffset = -0.1f;
	}

	protected override int windowID
	{
		get
		{
			return GameResourceDef.ID_WND_HELP;
		}
	}
	
	/// <summary>
	/// Atlases must be fetched first because every create method draws from them, and the page
	/// buttons must exist before any tab handler can toggle them.
	/// </summary>
	protected override void windowResLoadComplete()
	{
		base.windowResLoadComplete();
		
		m_commonAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Common);
		m_helpAtlas = SpriteAtlasManager.instance.getAtlas(GameResourceDef.ID_Atlas_Help);
		createBackground();
		createBtnGroup();
		createTurnPageBtn();
		createPanels();
	}

	/// <summary>
	/// Centered 37 units up and 556 tall, it spans from -241 to 315 vertically, framing the tab
	/// rows near the top.
	/// </summary>
	private void createBackground()
	{
		GameObject background = NGUIComponentFactory.createSprite<UISprite>(gameObject, "background", m_helpAtlas, "help_a box"
										, new Vector3(576, 556, 1), new Vector3(0, 37, 1), UIWidget.Pivot.Center, true);
	}
	
	/// <summary>
	/// All panels are hidden and then only the first is shown; having one sprite, it matches the
	/// page buttons starting hidden.
	/// </summary>
	private void createPanels()
	{
		m_panelsList = new List<HelpPanel>();

		string[] empty = {"helpIntro"};
		HelpPanel temp = new HelpPanel();
		temp.Init(gameObject, "gameUIPanel", empty, m_helpAtlas);
		m_panelsList.Add(temp);


		string[] basePlaySprites = {"basePlay1", "basePlay2", "basePlay3"};
		temp = new HelpPanel();
		temp.Init(gameObject, "basePlayPanel", basePlaySprites, m_helpAtlas);
		m_panelsList.Add(temp);
		
		string[] animalIntroSprites = {"animalIntro1", "animalIntro2", "animalIntro3"};
		temp = new HelpPanel();
		temp.Init(gameObject, "animalIntrPanel", animalIntroSprites, m_helpAtlas);
		m_panelsList.Add(temp);
		
		string[] pullerIntroSprite = {"pullarHelp1", "pullarHelp2"};
		temp = new HelpPanel();
		temp.Init(gameObject, "pullarPanel", pullerIntroSprite, m_helpAtlas);
		m_panelsList.Add(temp);
		
		string[] handselStrings = {"handselHelp"};
		temp = new HelpPanel();
		temp.Init(gameObject, "handsePanel", handselStrings, m_helpAtlas);
		m_panelsList.Add(temp);

		string[] specialSkill = {"specialSkill"};
		temp = new HelpPanel();
		temp.Init(gameObject, "specialSkillPanel", specialSkill, m_helpAtlas);
		m_panelsList.Add(temp);

		string[] specialGame = new string[0];
		temp = new SpecialGamePanel();
		temp.Init(gameObject, "specialGamePanel", specialGame, m_helpAtlas);
		m_panelsList.Add(temp);

		string[] newState = {""};
		temp = new HelpPanel();
		temp.Init(gameObject, "newStatePanel", newState, m_helpAtlas);
		m_panelsList.Add(temp);
		
		for(int i = 0; i < m_panelsList.Count; ++i)
			m_panelsList[i].m_parentPanel.SetActive(false);
		m_panelsList[0].m_parentPanel.SetActive(true);
		m_curPanelIndex = 0;
	}
	
	/// <summary>
	/// Tabs fill two rows of four slots; seven names leave the last slot for the final web-page
	/// button.
	/// </summary>
	private void createBtnGroup()
	{
		m_btnList = new List<GameObject>();
		GameObject closeBtn = NGUIComponentFactory.createButton(gameObject, "btnClose", m_commonAtlas, "btnClose"
											, new Vector3(26, 27, 1), new Vector3(278.312f, 282.582f, -1), true);
		closeBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
		{
			hide();
		};

		GameObject linkBtn = NGUIComponentFactory.createButton(gameObject, "btnlkGameWeb", m_helpAtlas, "valmeVioWeb2"
											, new Vector3(82, 30, 1), new Vector3(213.0575f, 281.178f, -1), true);
		linkBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
		{
			Application.OpenURL("http://www.valmevio.example/newreg/gold/");
		};
		
		string[] btnString = 
		{
			"gameUIBtn", "basePlayBtn", "animalIntroBtn", "pullparBtn", 
			"handselBtn", "specialSkillBtn", "specialGameBtn", 
		};
		float xBase = -199.6841f;
		float yBase = 241.3f;
	
		float xUnit = 118.0f;
		float yUnit = 36.0f;
		for(int row = 0; row < 2; ++row)
		{
			// xBase changes in place, so row 1 starts 45 units right of row 0 and stays shifted
			// after the loop: -199.6841 becomes -154.6841.
			xBase  += row * 45;
			for(int col = 0; col < 4; ++col)
			{
				// Slot index is col + row * 4; at row 1, col 3 it reaches 7, past the last name,
				// and the loop stops.
				if(col + row * 4 >= btnString.Length)
					break;
				GameObject btn = NGUIComponentFactory.createButton(gameObject, btnString[col + row * 4], m_helpAtlas, btnString[col + row * 4]
														, new Vector3(xUnit, yUnit, 1), new Vector3(xBase + col * xUnit, yBase - row *yUnit, 0));
				m_btnList.Add(btn);
				// The handler finds its index by scanning for the clicked object. The current
				// panel's sprite cursor is not reset, so returning to a tab shows the page last
				// viewed there.
				btn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
				{
					for(int i = 0; i < m_btnList.Count; ++i)
					{
						if(target == m_btnList[i])
						{
							m_curPanelIndex = i;
							m_panelsList[i].m_parentPanel.SetActive(true);
							setTurnPageActive(m_panelsList[i].IsNeedTurnPage());
						}
						else
						{
							m_panelsList[i].m_parentPanel.SetActive(false);
						}
					}
				};
			}
		}
		
		// Using the shifted xBase puts this in the free slot at row 1, column 3: x = -154.6841 +
		// 354 = 199.3159, y = 205.3.
		GameObject enterNew = NGUIComponentFactory.createButton(gameObject, "newStateBtn", m_helpAtlas, "newStateBtn"
											, new Vector3(xUnit, yUnit, 1), new Vector3(xBase + xUnit*3, yBase - yUnit, 0));
		enterNew.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
		{
			Application.OpenURL("http://www.valmevio.example/activities/CoinPusher/ForestTest/");
		};
	}
	
	/// <summary>
	/// Both handlers act on whichever panel is current at click time; the buttons start hidden to
	/// match the first panel.
	/// </summary>
	private void createTurnPageBtn()
	{
		m_turnLeftBtn = NGUIComponentFactory.createButton(gameObject, "leftBtn", m_helpAtlas, "leftBtn"
											, new Vector3(36, 35, 1), new Vector3(-266.4523f, -7.399449f, -1), true);
		m_turnLeftBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
		{
			m_panelsList[m_curPanelIndex].PreviousSprite();
		};

		m_turnRightBtn = NGUIComponentFactory.createButton(gameObject, "rightBtn", m_helpAtlas, "rightBtn"
											, new Vector3(36, 35, 1), new Vector3(266.0601f, -7.399449f, -1), true);
		m_turnRightBtn.AddComponent<ButtonBaseBehaviour_mono>().clickHander = delegate(GameObject target)
		{
			m_panelsList[m_curPanelIndex].NextSprite();
		};
		setTurnPageActive(false);
	}
	
	private void setTurnPageActive(bool active)
	{
		m_turnLeftBtn.SetActive(active);
		m_turnRightBtn.SetActive(active);
	}
	
	protected override void onFirstShow()
	{
	}
	
	protected override void onShow()
	{
	}
	
	protected override void onHide()
	{
	}
}
