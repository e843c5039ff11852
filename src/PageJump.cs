/*
 * Keeps a current page and a page count, shows them as "current/count" on a label, and raises
 * onPageChange whenever either changes through setPageInfo or the arrow buttons.
 */
using UnityEngine;

public class PageJump : MonoBehaviour {
	public delegate void OnPageChange(int currentPage, int pageCount);
	public OnPageChange onPageChange = null;

	int m_currentPage;
	int m_pageCount;
	UILabel m_lbPageInfo;

	/// <summary>
	/// Must be called before setPageInfo or any click, since every redraw writes to the label given
	/// here.
	/// </summary>
	public void setUI(ButtonBaseBehaviour_mono btnLeft, ButtonBaseBehaviour_mono btnRight, UILabel lbPageInfo) {
		btnLeft.clickHander += onBtnLeftClick;
		btnRight.clickHander += onBtnRightClick;
		m_lbPageInfo = lbPageInfo;
	}

	public void setPageInfo(int currentPage, int pageCount) {
		m_currentPage = currentPage;
		m_pageCount = pageCount;
		_drawPageInfo();

		if (onPageChange != null)
			onPageChange(m_currentPage, m_pageCount);
	}

	public int currentPage {
		get { return m_currentPage; }
	}

	public int pageCount {
		get { return m_pageCount; }
	}

	void Awake() {
		m_currentPage = 0;
		m_pageCount = 0;
	}

	/// <summary>
	/// Pages count from 1: left stops at page 1 and right stops at pageCount, though setPageInfo
	/// stores its values as given.
	/// </summary>
	void onBtnLeftClick(GameObject go) {
		if (m_currentPage <= 1)
			return;

		--m_currentPage;
		_drawPageInfo();
		if (onPageChange != null)
			onPageChange(m_currentPage, m_pageCount);
	}

	void onBtnRightClick(GameObject go) {
		if (m_currentPage >= m_pageCount)
			return;

		++m_currentPage;
		_drawPageInfo();
		if (onPageChange != null)
			onPageChange(m_currentPage, m_pageCount);
	}

	void _drawPageInfo() {
		m_lbPageInfo.text = string.Format("{0}/{1}", m_currentPage, m_pageCount);
	}
}
