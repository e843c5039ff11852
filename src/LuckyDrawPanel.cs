/*
 * Runs a lucky-draw panel. It lays out a ring of 14 result slots, 4 material slots, a cost label
 * and buttons, and fills them from the selected BagLuckyDrawItem. After the player confirms the
 * cost, it sends a draw request. When a result passed to onLuckyDrawResult matches a ring slot,
 * Update moves a highlight border around the ring in phases that speed up, hold top speed, slow
 * down and then step until the border lands on that slot. The stop phase shows the reward message,
 * and the draw button stays disabled from the click until that message, a cancel or a rejected
 * result re-enables it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LuckyDrawPanel : GameBehaviour {
	/// <summary>
	/// Animation phases in the order Update walks them; STOPPED is both the idle state, where
	/// Update does nothing, and the final one.
	/// </summary>
	enum AWARD_STATE {
		ACC = 0,
		LINEAR,
		DEC,
		LINEAR_TO_TARGET,
		STILL_SHOW_TARGET,
		STOPPED,
	}

	BagLuckyDrawItem m_currentData;
	List<BagLuckyDrawItem> m_dataSource;
	SyntheResultPair m_targetResult;
	
	/// <summary>
	/// Seconds between highlight steps; ACC shrinks it from 0.4 toward 0.05 and DEC grows it back
	/// toward 0.4.
	/// </summary>
	float m_moveInterval = .4F;
	AWARD_STATE m_awardState = AWARD_STATE.STOPPED;
	/// <summary>
	/// Time.time when the current phase began; Update measures each phase's elapsed time from it.
	/// </summary>
	float m_stateChangeTime;
	/// <summary>
	/// Index into m_results of the highlighted slot; changeState(ACC) resets it to 0 before the
	/// first step, so the border starts on slot 1.
	/// </summary>
	int m_currentRetIndex = -1;
	/// <summary>
	/// Time accumulated since the last highlight step, compared against m_moveInterval.
	/// </summary>
	float m_lastMoveDuration;

	/// <summary>
	/// Lengths in seconds of ACC, LINEAR, DEC and STILL_SHOW_TARGET; LINEAR_TO_TARGET has no limit
	/// and ends only when the target is reached.
	/// </summary>
	float m_acc_duration = 2F;
	float m_linear_duration = 2F;
	float m_dec_to_linear_druation = 2F;
	float m_still_show_duration = 1F;

	Transform m_iconBorderTrans;
	List<SyntheMaterialPair> m_materials;
	List<SyntheResultPair> m_results;

	GameObject m_btnRefresh;
	GameObjectTab m_btnTabMakeUp;
	GameObject m_btnMakeUp;
	GameObject m_btnLuckyDraw;
	UILabel m_lbCost;

	/// <summary>
	/// Expects a non-empty list because it shows the first entry at once, and must follow Awake
	/// since setCurrentData writes to widgets Awake creates.
	/// </summary>
	public void setDataSource(List<BagLuckyDrawItem> items) {
		m_dataSource = items;
		setCurrentData(m_dataSource[0]);
	}

	/// <summary>
	/// Re-applies the current entry so material counts and the make-up or draw button choice follow
	/// the new inventory; does nothing before any entry is set.
	/// </summary>
	public void inventoryChanged() {
		setCurrentData(m_currentData);
	}

	/// <summary>
	/// Accepts a result only for the entry still shown; a formula mismatch or a reward not on the
	/// ring just re-enables the draw button and skips the animation.
	/// </summary>
	public void onLuckyDrawResult(int formulaId, uint retType, int retCount) {
		if (m_currentData == null || formulaId != m_currentData.id) {
			m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = true;
			return;
		}

		// The target is the first ring slot whose item type and count both match. Results repeat
		// around the ring, so later duplicates are never chosen, and findTargetMat compares by
		// reference, so the border stops on that first slot.
		m_targetResult = null;
		foreach (var pair in m_results) {
			SyntheMaterial mat = pair.getItemInfo();
			if (mat.itemType == retType && mat.itemCount == retCount) {
				m_targetResult = pair;
				break;
			}
		}

		if (m_targetResult == null) {
			m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = true;
			return;
		}

		changeState(AWARD_STATE.ACC);
	}
	
	/// <summary>
	/// Builds every widget before any data is set; m_lbCost and the highlight border come last, in
	/// createOtherWidgets.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		UIAtlas atlas = m_atlasManager.getAtlas((int)ATLAS_ID.BAG_GUI);
		NGUIComponentFactory.createSprite<UISprite>(gameObject, "background", atlas, "luckyDrawBg", new Vector3(379F, 291F, 1F), new Vector3(55.5F, -61.5F, 0F));
		
		createRets(atlas);
		createMats(atlas);
		createButtons(atlas);
		createOtherWidgets(atlas);
	}

	/// <summary>
	/// The 14 positions trace a closed loop, so stepping the index by one moves the border to the
	/// neighbouring slot; the loop count must match the array length.
	/// </summary>
	void createRets(UIAtlas atlas) {
		m_results = new List<SyntheResultPair>();
		Vector3[] localPositions = new Vector3[] {
			new Vector3(-91F, 19.5F, -1F), new Vector3(-30F, 40.5F, -1F), new Vector3(28F, 50.5F, -1F), new Vector3(85F, 50.5F, -1F),
			new Vector3(142F, 40.5F, -1F), new Vector3(200F, 19.5F, -1F), new Vector3(209F, -40.5F, -1F), new Vector3(200F, -105.5F, -1F),
			new Vector3(142F, -128.5F, -1F), new Vector3(84F, -137.5F, -1F), new Vector3(28F, -137.5F, -1F), new Vector3(-30F, -128.5F, -1F),
			new Vector3(-91F, -105.5F, -1F), new Vector3(-99F, -40.5F, -1F)
		};

		// Each slot's popup panel sits 20.5 above its icon, and its count label is offset 16 left
		// and 5.5 down from it.
		for (int i = 0; i < 14; ++i) {
			m_results.Add(new SyntheResultPair(
				NGUIComponentFactory.createUITexture(gameObject, "retTexture_" + i, localPositions[i], new Vector3(40F, 39F, 0F), true),
				NGUIComponentFactory.createPanel(gameObject, "retItemPopTip_" + i, new Vector3(localPositions[i].x, localPositions[i].y + 20.5F, -2F), false),
				NGUIComponentFactory.createLabel(gameObject, "lbRetCount_" + i, GlobalFont.font, new Vector3(localPositions[i].x - 16F, localPositions[i].y - 5.5F, -1F),
				(int)ANCHOR_METHOD.UPPER_LEFT, UIWidget.Pivot.TopLeft, 12, 0xFFFFFFFF, UILabel.Effect.Outline , 0xFF484848, true).GetComponent<UILabel>()));
		}
	}

	void createMats(UIAtlas atlas) {
		m_materials = new List<SyntheMaterialPair>();
		// Four slots in a 2 by 2 grid, 46 apart in both directions.
		Vector3[] localPositions = new Vector3[] {
			new Vector3(32F, -18.5F, -1F), new Vector3(78F, -18.5F, -1F), new Vector3(32F, -64.5F, -1F), new Vector3(78F, -64.5F, -1F)
		};

		for (int i = 0; i < 4; ++i) {
			m_materials.Add(new SyntheMaterialPair(
				NGUIComponentFactory.createUITexture(gameObject, "matTexture_" + i, localPositions[i], new Vector3(40F, 39F, 0F), true),
				NGUIComponentFactory.createPanel(gameObject, "matItemPopTip_" + i, new Vector3(localPositions[i].x, localPositions[i].y + 20.5F, -2F), false),
				NGUIComponentFactory.createLabel(gameObject, "lbRetCount_" + i, GlobalFont.font, new Vector3(localPositions[i].x - 16F, localPositions[i].y - 5.5F, -1F),
				(int)ANCHOR_METHOD.UPPER_LEFT, UIWidget.Pivot.TopLeft, 12, 0xFFFFFFFF, UILabel.Effect.Outline , 0xFF484848, true).GetComponent<UILabel>()));
		}
	}

	void createButtons(UIAtlas atlas) {
		m_btnRefresh = NGUIComponentFactory.createImageButton(gameObject, "btnRefresh", atlas, "btnRefresh", "btnRefresh_1", "btnRefresh_2", 
		                                              new Vector3(83F, 37F, 1F), new Vector3(100.5F, -184.5F, -1F), null);
		// Ignored while the animation runs; otherwise advances to the next entry and wraps, e.g.
		// with 3 entries index 2 becomes 3 % 3 = 0.
		m_btnRefresh.AddComponent<ButtonBaseBehaviour_mono>().clickHander += delegate(GameObject go) {
			if (m_awardState != AWARD_STATE.STOPPED) return;
			int index = m_dataSource.IndexOf(m_currentData);
			setCurrentData(m_dataSource[++index % m_dataSource.Count]);
		};

		m_btnTabMakeUp = new GameObjectTab();

		m_btnMakeUp = NGUIComponentFactory.createImageButton(gameObject, "btnMakeup", atlas, "btnMakeUpMats", "btnMakeUpMats_1", "btnMakeUpMats_2",
		                                            new Vector3(83F, 37F, 1F), new Vector3(186.5F, -184.5F, -1F), null);
		// Asks for the selected entry's prescription detail; relies on m_currentData having been
		// set.
		m_btnMakeUp.AddComponent<ButtonBaseBehaviour_mono>().clickHander += delegate(GameObject go) {
			IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_SYNTHE_PRESCRIPTION_DETAIL);
			writter.write(m_currentData.id);
			m_remoteConnection.sendRemotePackage(writter);
		};
		m_btnTabMakeUp.addGameObject(m_btnMakeUp);

		// Placed at the same position as m_btnMakeUp; m_btnTabMakeUp.select chooses between the
		// two.
		m_btnLuckyDraw = NGUIComponentFactory.createImageButton(gameObject, "btnLuckyDraw", atlas, "btnStartLuckyDraw", "btnStartLuckyDraw_1", "btnStartLuckyDraw_2",
		                                            new Vector3(83F, 37F, 1F), new Vector3(186.5F, -184.5F, -1F), null);
		m_btnLuckyDraw.AddComponent<ButtonBaseBehaviour_mono>().clickHander += delegate(GameObject go) {
			// The enabled flag acts as a busy lock: it is cleared here and set again only by a
			// cancel, an unaffordable OK, a rejected result or the final result message.
			if (!m_btnLuckyDraw.GetComponent<UIImageButton>().enabled) return;
			m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = false;

			bool costEnough = true;
			// In standalone mode the cost is always treated as affordable; otherwise the player's
			// dbKCoin is compared with the cost count.
			if (!Com.isStandaloneEnabled) {
				costEnough = m_gameStatistic.getLocalPlayer().userData.dbKCoin >= m_currentData.cost.itemCount;
			}

			// The message is the cost line, then the material list, then either the confirm prompt
			// or the not-enough notice naming the cost item.
			StringBuilder msg = new StringBuilder();
			string costName = DropItem.getItemName(m_currentData.cost.itemType);
			msg.AppendFormat(getResString((uint)RESOURCE_ID.MAKEUP_COST_MSG_PART1), m_currentData.cost.itemCount, costName);
			string matList = SyntheMaterial.getStringList(m_currentData.materials);
			msg.AppendFormat(getResString((uint)RESOURCE_ID.MAKEUP_COST_MSG_PART2), matList);

			if (costEnough) {
				msg.Append(getResString((uint)RESOURCE_ID.MAKEUP_COST_MSG_PART3));
			} else {
				msg.AppendFormat(getResString((uint)RESOURCE_ID.MAKEUP_COST_NOT_ENOUGH_MSG), costName);
			}

			// An affordable draw offers OK and Cancel; otherwise only OK, whose callback just
			// re-enables the button.
			m_guiManager.showMessageBox(getResString((uint)RESOURCE_ID.MESSAGE_BOX_TITLE), msg.ToString(), 
			                            costEnough ? NGUIMessageBox_mono.MessageBoxButtonMode.OKCancel : NGUIMessageBox_mono.MessageBoxButtonMode.OK,
			                            delegate(GameObject target) {
				if (costEnough) {
					IPCPackageWritter writter = new IPCPackageWritter((int)GamePackageID.CG_BAG, (int)CG_BAG.REQ_LUCKYDRAW);
					writter.write(m_currentData.id);
					m_remoteConnection.sendRemotePackage(writter);
					// In standalone mode a fixed result is fed back at once; it animates only when
					// it matches the current entry and one of its ring slots.
					if (Com.isStandaloneEnabled) {
						onLuckyDrawResult(1, 0, 100000);
					}
				} else {
					m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = true;
				}
			},
			getResString((uint)RESOURCE_ID.OK),
			delegate(GameObject target) {
				m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = true;
			},
			getResString((uint)RESOURCE_ID.CANCEL));
		};

		m_btnTabMakeUp.addGameObject(m_btnLuckyDraw);

		// Starts on the make-up button until setCurrentData calls resetButtons.
		m_btnTabMakeUp.select(m_btnMakeUp);
	}

	void createOtherWidgets(UIAtlas atlas) {
		m_lbCost = NGUIComponentFactory.createLabel(gameObject, "lbCost", GlobalFont.font, 
		                                            new Vector3(-118F, -180F, -2F), 0, UIWidget.Pivot.TopLeft, 12, 0xFFFFFF00).GetComponent<UILabel>();
		m_iconBorderTrans = NGUIComponentFactory.createSprite<UISprite>(gameObject, "highLightBorder", atlas, "bagLuckyDrawBorder", 
		                                                                new Vector3(60F, 60F, 1F), Vector3.zero).transform;
		NGUITools.SetActive(m_iconBorderTrans.gameObject, false);
	}

	/// <summary>
	/// A null entry is ignored and leaves the previous one on screen.
	/// </summary>
	void setCurrentData(BagLuckyDrawItem item) {
		if (item == null) return;
		m_currentData = item;

		List<SyntheMaterial> matList = m_currentData.materials;
		int i = 0;
		// Materials beyond the four UI slots are dropped. The loop leaves i at the first unused
		// slot so the next loop blanks the rest, e.g. two materials blank slots 2 and 3.
		for (int count = matList.Count, countUI = m_materials.Count; i < count && i < countUI; i++) {
			m_materials[i].setItemInfo(matList[i]);
		}

		for (int count = m_materials.Count; i < count; ++i) {
			m_materials[i].setItemInfo(null);
		}

		i = 0;
		List<SyntheMaterial> resultList = m_currentData.results;
		int count2 = resultList.Count;
		// Results repeat to fill all 14 ring slots, so the list must not be empty; with 5 results,
		// slot 5 shows result 0 and slot 13 shows result 3.
		for (int count = m_results.Count; i < count; i++) {
			m_results[i].setItemInfo(resultList[i % count2]);
		}

		SyntheMaterial cost = m_currentData.cost;
		m_lbCost.text = getResString((uint)RESOURCE_ID.MAKEUP_COST_MSG_PART1, cost.itemCount, DropItem.getItemName(cost.itemType));

		// Runs after the material slots are filled because it reads their isMatsEnough.
		resetButtons();
	}

	void resetButtons() {
		bool materialEnough = true;

		// Standalone mode leaves refresh visibility untouched and skips the material check, so the
		// draw button is always chosen there.
		if (!Com.isStandaloneEnabled) {
			// Refresh only appears when there is another entry to switch to.
			NGUITools.SetActive(m_btnRefresh, m_dataSource.Count > 1);

			foreach (SyntheMaterialPair material in m_materials) {
				// Stops at the first slot whose material is short; empty slots count as enough.
				if (!(materialEnough &= material.isMatsEnough)) break;
			}
		}

		m_btnTabMakeUp.select(materialEnough ? m_btnLuckyDraw : m_btnMakeUp);
	}

	void Update() {
		if (m_awardState == AWARD_STATE.STOPPED) return;

		// Elapsed time in the current phase, which ACC and DEC use to scale the step interval.
		float currentDuration = Time.time - m_stateChangeTime;
		switch (m_awardState) {
			case AWARD_STATE.ACC:
				{
					m_lastMoveDuration += Time.deltaTime;
					if (m_lastMoveDuration >= m_moveInterval) {
						m_lastMoveDuration = 0F;
						// Shrinks the interval linearly with elapsed time, e.g. 1 s into a 2 s
						// phase gives 0.4 - 0.35 * 0.5 = 0.225 s; the new interval applies from
						// the next step.
						m_moveInterval = .4F - (.4F - .05F) * currentDuration / m_acc_duration;
						highLightNextMat();
					}
					
					if (currentDuration >= m_acc_duration) {
						changeState(AWARD_STATE.LINEAR);
					}
				}
				break;
			// Keeps the last interval ACC computed, close to 0.05 s.
			case AWARD_STATE.LINEAR:
				{
					m_lastMoveDuration += Time.deltaTime;
					if (m_lastMoveDuration >= m_moveInterval) {
						m_lastMoveDuration = 0F;
						highLightNextMat();
					}
					
					if (currentDuration >= m_linear_duration) {
						changeState(AWARD_STATE.DEC);
					}
				}
				break;
			case AWARD_STATE.DEC:
				{
					m_lastMoveDuration += Time.deltaTime;
					if (m_lastMoveDuration >= m_moveInterval) {
						// Grows the interval back linearly, e.g. 1 s into the 2 s phase gives 0.05
						// + 0.35 * 0.5 = 0.225 s, reaching about 0.4 at the end.
						m_moveInterval = .05F + (.4F - .05F) * currentDuration / m_dec_to_linear_druation;
						m_lastMoveDuration = 0F;
						highLightNextMat();
					}
					
					if (currentDuration >= m_dec_to_linear_druation) {
						changeState(AWARD_STATE.LINEAR_TO_TARGET);
					}
				}
				break;
			// Steps at the last DEC interval until the highlighted slot is the target, which takes
			// at most one lap of 14 steps.
			case AWARD_STATE.LINEAR_TO_TARGET:
				{
					m_lastMoveDuration += Time.deltaTime;
					if (m_lastMoveDuration >= m_moveInterval) {
						m_lastMoveDuration = 0F;
						if (findTargetMat())
							changeState(AWARD_STATE.STILL_SHOW_TARGET);
					}
				}
				break;
			// Holds the border on the target before the result message.
			case AWARD_STATE.STILL_SHOW_TARGET:
				if (currentDuration >= m_still_show_duration) {
					changeState(AWARD_STATE.STOPPED);
				}
				break;
		}
	}

	/// <summary>
	/// Every change restarts the phase clock and the step accumulator, so each phase times itself
	/// from zero.
	/// </summary>
	void changeState(AWARD_STATE state) {
		m_awardState = state;
		m_stateChangeTime = Time.time;
		m_lastMoveDuration = 0F;

		switch (state) {
			// Starts a draw: resets the index and interval, shows the border and takes the first
			// step immediately.
			case AWARD_STATE.ACC:
				m_currentRetIndex = 0;
				m_moveInterval = .4F;
				NGUITools.SetActive(m_iconBorderTrans.gameObject, true);
				highLightNextMat();
				break;
			// Reached only after a target was found, so m_targetResult is set here; hides the
			// border and reports the reward with its cost and materials.
			case AWARD_STATE.STOPPED:
				{
					NGUITools.SetActive(m_iconBorderTrans.gameObject, false);

					uint itemType = m_targetResult.getItemInfo().itemType;
					string itemName = DropItem.getItemName(itemType);
					int itemCount = m_targetResult.getItemInfo().itemCount;

					string costName = DropItem.getItemName(m_currentData.cost.itemType);
					int costCount = m_currentData.cost.itemCount;
					string matList = SyntheMaterial.getStringList(m_currentData.materials);
					string msg = getResString((uint)RESOURCE_ID.MAKE_UP_SUCCEED_MSG, itemName, itemCount, costCount, costName, matList);
					//如果是关卡钥匙类的日志特殊信息
					if (itemType > (uint)CUSTOM_ITEM.KEY_EXP) {
						msg += getResString((uint)RESOURCE_ID.MAKE_UP_SUCCEED_MSG_CHECK_KEY);
					} else if (itemType == (uint)CUSTOM_ITEM.BULLET) {
						// Bullet rewards are added to the local player here, if there is one.
						PlayerInfo player = m_gameStatistic.getLocalPlayer();
						if (player != null) {
							player.incBullet(itemCount);
						}
					}

					// The draw button is re-enabled only when this message is confirmed.
					m_guiManager.showMessageBox(getResString((uint)RESOURCE_ID.MESSAGE_BOX_TITLE), msg, NGUIMessageBox_mono.MessageBoxButtonMode.OK,
					                            delegate(GameObject go) {
						m_btnLuckyDraw.GetComponent<UIImageButton>().enabled = true;
						}, getResString((uint)RESOURCE_ID.OK), null, null);
				}
				break;
		}
	}

	/// <summary>
	/// Advances one slot and wraps, e.g. index 13 becomes 0, then moves the border onto that slot's
	/// icon.
	/// </summary>
	void highLightNextMat() {
		m_currentRetIndex = ++m_currentRetIndex % m_results.Count;
		m_iconBorderTrans.localPosition = m_results[m_currentRetIndex].uiTexture.gameObject.transform.localPosition;
	}

	/// <summary>
	/// Always moves first, so the target is checked only after a step lands on it.
	/// </summary>
	bool findTargetMat() {
		highLightNextMat();

		SyntheResultPair item = m_results[m_currentRetIndex];
		return item == m_targetResult;
	}
}
