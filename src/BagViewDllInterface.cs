/*
 * Hosts a native item-client library inside Unity. initDll registers managed callbacks with the
 * library. Through them the library creates windows, moves them and sends draw commands, which are
 * stored per window as drawable elements. Each Unity frame, draw replays those elements, and
 * detectMouseEvent turns the current GUI event into mouse-in/out, move and button notifications
 * sent back with window-local coordinates. Windows live both in an id-keyed map, used for callback
 * lookups, and in a list whose order is the paint order, with hit tests walking it from the end. A
 * capture count switches mouse routing to captured windows regardless of cursor position.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// LKSDK bag view dll
/// </summary>
public class BagViewDllInterface
{
	//defines
	private const int INT32_MAX = int.MaxValue;
	//statics
	private static readonly BagViewDllInterface c_instance;
	/// <summary>
	/// Empty array used only as the lock object in the static constructor.
	/// </summary>
	private static readonly byte[] c_staticLocker;
	//properties
	private Dictionary<int, ICWND> m_wndMap;
	/// <summary>
	/// Paint and hit-test order: later entries are drawn over earlier ones and are tested first.
	/// This list and m_wndMap must hold the same windows; create adds to both and destroy removes
	/// from both.
	/// </summary>
	private List<ICWND> m_wndList;
	/// <summary>
	/// Supplies the ids used as m_wndMap keys. Dictionary.Add throws if it ever returns an id that
	/// is still in the map.
	/// </summary>
	private IDGenerator m_wndIdGenerator;
	/// <summary>
	/// The delegates in these structs are handed to native code as function pointers. Holding the
	/// structs in fields keeps the delegates reachable, so the garbage collector does not reclaim
	/// them while this instance lives.
	/// </summary>
	private DllWrapper.ICDLLInitData m_initData;
	private DllWrapper.ItemDLLHost m_itemDllInitData;
	/// <summary>
	/// Window that last received MouseIn without a matching MouseOut; null when no window is
	/// hovered.
	/// </summary>
	private ICWND m_previousMouseHost;
	/// <summary>
	/// Last cursor position handled by detectMouseMove, truncated to whole pixels.
	/// </summary>
	private int m_previousMouseX;
	private int m_PreviousMouseY;
	/// <summary>
	/// Number of active captures: setCapture increments it, while release and destroy decrement it.
	/// While it is above zero, mouse events go to captured windows instead of the window under the
	/// cursor.
	/// </summary>
	private int m_captureWndCount;

	private BagViewDllInterface()
	{
		//properties init
		m_wndMap = new Dictionary<int, ICWND>();
		m_wndList = new List<ICWND>();
		m_wndIdGenerator = new IDGenerator();
	}

	/// <summary>
	/// static fileds init
	/// </summary>
	static BagViewDllInterface()
	{
		//locker
		c_staticLocker = new byte[0];

		//instance init
		if (c_instance == null)
		{
			lock(c_staticLocker)
			{
				// Checked again inside the lock so that a single instance is created.
				if (c_instance == null)
				{
					c_instance = new BagViewDllInterface();
				}
			}
		}
	}

	/// <summary>
	/// singleton instance
	/// </summary>
	public static BagViewDllInterface instance
	{
		get
		{
			return c_instance;
		}
	}

	/// <summary>
	/// init dll module
	/// </summary>
	/// <param name="cellscore"></param>
	/// <param name="userid"></param>
	public void initDll(int cellscore, uint userid)
	{
		//-- ic init
		m_initData = new DllWrapper.ICDLLInitData();
		m_initData.cbSize = 12;
		m_initData.funcReadFile = new DllWrapper.ICFuncReadFile(icFuncReadFile);
		m_initData.funcFreeFileCount = new DllWrapper.ICFuncFreeFileContent(icFuncFreeFileContent);
		// If this first stage fails, the method returns before ICInit, so no window or drawing
		// callbacks are ever registered.
		if (!DllWrapper.ICDLLInit(ref m_initData))
		{
			Debug.Log("Fatal Error: ItemClient dll init failed!");
			return;
		}

		//-- module init
		m_itemDllInitData = new DllWrapper.ItemDLLHost();
		m_itemDllInitData.cbSize = 132;
		m_itemDllInitData.nGameKindID = 97;
		m_itemDllInitData.szResFolder = "coinpusher";
		m_itemDllInitData.lCellScore = cellscore;
		m_itemDllInitData.bMatchRoom = false;
		m_itemDllInitData.dwFlags = 0;
		m_itemDllInitData.dwUserID = userid;
		// Every window, drawing and input request from the library arrives through the callbacks
		// below, all of which are methods of this instance.
		m_itemDllInitData.funcSendData = new DllWrapper.ICFuncSendData(icFuncSendData);
		m_itemDllInitData.funcCreateWnd = new DllWrapper.ICFuncCreateWnd(icFuncCreateWnd);
		m_itemDllInitData.funcSetPosAndSize = new DllWrapper.ICFuncSetPosAndSize(icFuncSetPosAndSize);
		m_itemDllInitData.funcGetPosAndSize = new DllWrapper.ICFuncGetPosAndSize(icFuncGetPosAndSize);
		m_itemDllInitData.funcSetVisible = new DllWrapper.ICFuncSetVisible(icFuncSetVisible);
		m_itemDllInitData.funcSetCapture = new DllWrapper.ICFuncSetCapture(icFuncSetCapture);
		m_itemDllInitData.funcReleaseCapture = new DllWrapper.ICFuncReleaseCapture(icFuncReleaseCapture);
		m_itemDllInitData.funcDestroyWnd = new DllWrapper.ICFuncDestroyWnd(icFuncDestroyWnd);
		m_itemDllInitData.funcBeginDraw = new DllWrapper.ICFuncBeginDraw(icFuncBeginDraw);
		m_itemDllInitData.funcDrawImage = new DllWrapper.ICFuncDrawImage(icFuncDrawImage);
		m_itemDllInitData.funcGetImageSize = new DllWrapper.ICFuncGetImageSize(icFuncGetImageSize);
		m_itemDllInitData.funcGetPixelColor = new DllWrapper.ICFuncGetPixelColor(icFuncGetPixelColor);
		m_itemDllInitData.funcDrawImageClip = new DllWrapper.ICFuncDrawImageClip(icFuncDrawImageClip);
		m_itemDllInitData.funcDrawColorBlock = new DllWrapper.ICFuncDrawColorBlock(icFuncDrawColorBlock);
		m_itemDllInitData.funcDrawTextBlock = new DllWrapper.ICFuncDrawTextBlock(icFuncDrawTextBlock);
		m_itemDllInitData.funcCalcTextSize = new DllWrapper.ICFuncCalcTextSize(icFuncCalcTextSize);
		m_itemDllInitData.funcEndDraw = new DllWrapper.ICFuncEndDraw(icFuncEndDraw);
		m_itemDllInitData.funcOpenWindow = new DllWrapper.ICFuncOpenWindow(icFuncOpenWindow);
		m_itemDllInitData.funcPlaySoundEffect = new DllWrapper.ICFuncPlaySoundEffect(ICFuncPlaySoundEffect);
		// A failure here leaves the file callbacks registered but the module uninitialised; it is
		// only logged.
		if (!DllWrapper.ICInit(ref m_itemDllInitData))
		{
			Debug.Log("Fatal Error: ItemClient module init failed!");
			return;
		}
	}

	/// <summary>
	/// draw all windows on every Unity frame
	/// </summary>
	public void draw()
	{
		// Windows paint in list order, so the last one ends up on top; ICWND.draw itself skips
		// hidden windows. The list must not be added to or removed from during this loop, because
		// List enumeration throws on modification.
		foreach(ICWND item in m_wndList)
		{
			item.draw();
		}
	}

	/// <summary>
	/// show or hide content
	/// </summary>
	/// <param name="bagUI"></param>
	/// <param name="visible"></param>
	public void showContent(int bagUI, bool visible)
	{
		DllWrapper.ICSetItemClientVisible(bagUI, visible);
	}

	/// <summary>
	/// detect mouse move & button event
	/// </summary>
	public void detectMouseEvent()
	{
		//current mouse event
		Event currentEvent = Event.current;

		//detect mouse in & out
		detectMouseInOut(currentEvent);

		//detect mouse move
		detectMouseMove(currentEvent);

		//detect other mouse events: button up & down ...
		detectOtherMouseEvent(currentEvent);
	}

	/// <summary>
	/// finalize dll module
	/// </summary>
	public void finalize()
	{
		// Ends the library session; window state held here is not cleared.
		DllWrapper.ICFinalize();
	}

	//-- detect mouse in & out
	private void detectMouseInOut(Event currentEvent)
	{
		// Capture mode: hover tracking follows captured windows only, whatever lies under the
		// cursor.
		if (m_captureWndCount > 0)
		{
			//set previous mouse host
			if (m_previousMouseHost != null)
			{
				// An uncaptured previous host gets MouseOut and is dropped, because only captured
				// windows are tracked while a capture is active.
				if (!m_previousMouseHost.captured)
				{
					m_previousMouseHost.mouseEverIn = false;

					Vector2 newPosLocal = m_previousMouseHost.getLocalMousePos(currentEvent.mousePosition);
					DllWrapper.ICOnMouseEvent(m_previousMouseHost.wndId, DllWrapper.IC_LKEventMouseOut, (int)newPosLocal.x, (int)newPosLocal.y);
					m_previousMouseHost = null;
				}
			}

			//detect wnd in
			foreach(ICWND item in m_wndList)
			{
				// The mouseEverIn flag makes each captured window get one MouseIn per capture
				// rather than one every frame.
				if (item.captured && !item.mouseEverIn)
				{
					item.mouseEverIn = true;

					Vector2 newPosLocal = item.getLocalMousePos(currentEvent.mousePosition);
					DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventMouseIn, (int)newPosLocal.x, (int)newPosLocal.y);
				}
			}

			// Returning here skips the hit testing below as long as any capture is active.
			return;
		}

		// Local flag meaning a new window was entered during this call; it is not the same thing
		// as the per-window property.
		bool mouseEverIn = false;
		// Walking from the end finds the topmost visible window under the cursor first; the break
		// below stops at that window.
		for (int todoIndex = m_wndList.Count - 1; todoIndex >= 0; --todoIndex)
		{
			ICWND item = m_wndList[todoIndex];

			//ignore invisible wnd
			if (!item.visible)
			{
				continue;
			}

			if (item.mouseCurrentIn(currentEvent.mousePosition))
			{
				// A window that is already marked as hovered produces no event, but the loop still
				// breaks, so windows beneath it are never tested.
				if (!item.mouseEverIn)
				{
					mouseEverIn = true;

					// The old host gets MouseOut before the new one gets MouseIn. Example: the
					// cursor moves from window 3 onto window 5 drawn above it; window 5 is hit
					// first, window 3 gets MouseOut, window 5 gets MouseIn and becomes the host.
					if (m_previousMouseHost != null)
					{
						//switch previous mouse host
						m_previousMouseHost.mouseEverIn = false;

						Vector2 newPosLocal = m_previousMouseHost.getLocalMousePos(currentEvent.mousePosition);
						DllWrapper.ICOnMouseEvent(m_previousMouseHost.wndId, DllWrapper.IC_LKEventMouseOut, (int)newPosLocal.x, (int)newPosLocal.y);
					}
					m_previousMouseHost = item;
					item.mouseEverIn = true;

					Vector2 newPosLocalIn = m_previousMouseHost.getLocalMousePos(currentEvent.mousePosition);
					DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventMouseIn, (int)newPosLocalIn.x, (int)newPosLocalIn.y);
				}
				break;
			}
		}
		// Nothing new was entered, so the previous host gets MouseOut only if the cursor has
		// actually left its bounds.
		if (!mouseEverIn)
		{
			if (m_previousMouseHost != null)
			{
				if (!m_previousMouseHost.mouseCurrentIn(currentEvent.mousePosition))
				{
					m_previousMouseHost.mouseEverIn = false;

					Vector2 newPosLocal = m_previousMouseHost.getLocalMousePos(currentEvent.mousePosition);
					DllWrapper.ICOnMouseEvent(m_previousMouseHost.wndId, DllWrapper.IC_LKEventMouseOut, (int)newPosLocal.x, (int)newPosLocal.y);

					m_previousMouseHost = null;
				}
			}
		}
	}

	//-- detect mouse move
	private void detectMouseMove(Event currentEvent)
	{
		//ignore event on wheter or not move
		Vector2 newPos = currentEvent.mousePosition;
		// Compared with the last truncated position; an unchanged position sends no move event.
		if (newPos.x == m_previousMouseX && newPos.y == m_PreviousMouseY)
		{
			return;
		}
		m_previousMouseX = (int)newPos.x;
		m_PreviousMouseY = (int)newPos.y;

		//detect mouse move event
		for (int todoIndex = m_wndList.Count - 1; todoIndex >= 0; --todoIndex)
		{
			ICWND item = m_wndList[todoIndex];
			// During capture, every captured window gets the move, even if it is hidden or the
			// cursor is outside it. There is no break, so several captured windows can all receive
			// it.
			if (m_captureWndCount > 0)
			{
				if (item.captured)
				{
					Vector2 newPosLocal = item.getLocalMousePos(newPos);
					DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventMouseMove, (int)newPosLocal.x, (int)newPosLocal.y);
				}
				continue;
			}

			if (!item.visible)
			{
				continue;
			}

			// Without capture, only the topmost visible window under the cursor gets the move.
			if (item.mouseCurrentIn(newPos))
			{
				Vector2 newPosLocal = item.getLocalMousePos(newPos);
				DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventMouseMove, (int)newPosLocal.x, (int)newPosLocal.y);
				break;
			}
		}
	}

	//-- detect other mouse events: button up & down ...
	private void detectOtherMouseEvent(Event currentEvent)
	{
		Vector2 mousePos = currentEvent.mousePosition;
		for (int todoIndex = m_wndList.Count - 1; todoIndex >= 0; --todoIndex)
		{
			ICWND item = m_wndList[todoIndex];
			// Hidden windows are skipped only when nothing is captured; a hidden captured window
			// still receives button events.
			if (!item.visible && m_captureWndCount == 0)
			{
				continue;
			}

			if (item.captured || ((m_captureWndCount == 0) && item.mouseCurrentIn(mousePos)))
			{
				Vector2 posLocal = item.getLocalMousePos(mousePos);
				int x = (int)posLocal.x;
				int y = (int)posLocal.y;
				
				// Only button 0 (left) and button 1 (right) are forwarded; other buttons are
				// ignored.
				if (currentEvent.type == EventType.mouseUp)
				{
					if (currentEvent.button == 0)
					{
						DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventLButtonUp, x, y);
					}
					else if (currentEvent.button == 1)
					{
						DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventRButtonUp, x, y);
					}
				}
				else if (currentEvent.type == EventType.mouseDown)
				{
					if (currentEvent.button == 0)
					{
						// clickCount 2 sends a double-click instead of a left-button-down; counts
						// of 3 or more send nothing. Right-button-down is sent whatever the click
						// count.
						if (currentEvent.clickCount == 2)
						{
							DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventMouseDblClick, x, y);
						}
						else if (currentEvent.clickCount == 1)
						{
							DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventLButtonDown, x, y);
						}
					}
					else if (currentEvent.button == 1)
					{
						DllWrapper.ICOnMouseEvent(item.wndId, DllWrapper.IC_LKEventRButtonDown, x, y);
					}
				}

				//end the loop on only one window can handle current event
				if (m_captureWndCount == 0)
				{
					// Without capture, the first matching window consumes the event; during
					// capture, every captured window gets it.
					break;
				}
			}
		}
	}
	
	//-- icFuncSendData
	private void icFuncSendData(UInt16 wMainCmdID, UInt16 wSubCmdID, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3, SizeConst=0)] byte[] dataBuffer, UInt16 wDataSize)
	{
		// The marshaller sizes dataBuffer from wDataSize (SizeParamIndex 3 is wDataSize's
		// zero-based position). The whole buffer is written after the two command ids and sent
		// over the remote connection.
		IPCPackageWritter writer = new IPCPackageWritter(wMainCmdID, wSubCmdID);
		writer.writer.Write(dataBuffer);
		GameKernalObjects.remoteConnection.sendRemotePackage(writer);
	}
	
	//-- icFuncCreateWnd
	private int icFuncCreateWnd(int parent, int x, int y, int w, int h, int captionHeight, bool visible, int nExParams, IntPtr exParams)
	{
		//alloc new id
		int newWndId = m_wndIdGenerator.nextId();
		
		//transform client screen pos to unity3d screen pos
		Vector2 newPos = screenPosToClient(x, y);
		
		//create wnd
		ICWND newWnd = new ICWND(newWndId, parent, (int)newPos.x, (int)newPos.y, w, h, captionHeight, visible, nExParams, exParams);
		
		// Appending puts the new window on top of the paint order and first in hit testing.
		m_wndMap.Add(newWndId, newWnd);
		m_wndList.Add(newWnd);
		
		// The library passes this id to every later callback for this window.
		return newWndId;
	}
	
	//-- icFuncSetPosAndSize
	private void icFuncSetPosAndSize(int wnd, int x, int y, int w, int h)
	{
		ICWND wndItem = null;
		// An id with no window is ignored.
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			
			Vector2 newPos = screenPosToClient(x, y);
			
			// INT32_MAX means "keep this value". Example: (id, 100, 50, INT32_MAX, INT32_MAX)
			// moves the window but keeps its size. Setting x or y through the ICWND properties
			// also shifts the window's existing elements.
			if (x < INT32_MAX)
				wndItem.x = (int)newPos.x;
			
			if (y < INT32_MAX)
				wndItem.y = (int)newPos.y;
			
			if (w < INT32_MAX)
				wndItem.w = w;
			
			if (h < INT32_MAX)
				wndItem.h = h;
			
		}
	}
	
	//-- icFuncGetPosAndSize
	private void icFuncGetPosAndSize(int wnd, IntPtr px, IntPtr py, IntPtr pw, IntPtr ph)
	{
		// Window 0 stands for the whole Unity view: the library gets the client origin in its
		// screen coordinates plus Screen.width and Screen.height.
		if (wnd == 0)
		{
			//client get whole screen size
			Vector2 clientPos = clientPosToScreen(0, 0);
			Marshal.WriteInt32(px, (int)clientPos.x);
			Marshal.WriteInt32(py, (int)clientPos.y);
			Marshal.WriteInt32(pw, Screen.width);
			Marshal.WriteInt32(ph, Screen.height);
			return;
		}
		
		ICWND wndItem = null;
		m_wndMap.TryGetValue(wnd, out wndItem);
		
		// An unknown window reports zero for position and size.
		Vector2 newPos = wndItem == null ? Vector2.zero : clientPosToScreen(wndItem.x, wndItem.y);
		
		Marshal.WriteInt32(px, wndItem == null ? 0 : (int)newPos.x);
		Marshal.WriteInt32(py, wndItem == null ? 0 : (int)newPos.y);
		Marshal.WriteInt32(pw, wndItem == null ? 0 : wndItem.w);
		Marshal.WriteInt32(ph, wndItem == null ? 0 : wndItem.h);
	}
	
	//-- icFuncSetVisible
	private void icFuncSetVisible(int wnd, bool visible)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			wndItem.visible = visible;
			
			//bring to front to work around Unity's GUI.backgroundcolor bugs...
			//[if a control(such as communicate_dllasset) draw backcolor first, then 
			//[subsequently children controls(such as serachfield) will inherit the backcolor]
			if (visible)
			{
				// Moving the window to the end of the list also makes it the first one hit-tested.
				bringToFront(wndItem);
			}
		}
	}
	
	//-- icFuncSetCapture
	private void icFuncSetCapture(int wnd)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			// Every successful call increments the count, even for a window that is already
			// captured.
			++m_captureWndCount;
			wndItem.captured = true;
		}
	}
	
	//-- icFuncReleaseCapture
	private void icFuncReleaseCapture(int wnd)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			--m_captureWndCount;
			wndItem.captured = false;
			
			//send mouse out event
			Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			// If the window is visible and still under the cursor, no MouseOut is sent and
			// mouseEverIn stays true.
			if (!wndItem.visible || !wndItem.mouseCurrentIn(mousePos))
			{
				Vector2 localMousePos = wndItem.getLocalMousePos(mousePos);
				wndItem.mouseEverIn = false;
				// Clearing the host stops detectMouseInOut from sending this window a second
				// MouseOut.
				if (m_previousMouseHost == wndItem)
				{
					m_previousMouseHost = null;
				}
				DllWrapper.ICOnMouseEvent(wndItem.wndId, DllWrapper.IC_LKEventMouseOut, (int)localMousePos.x, (int)localMousePos.y);
			}
		}
	}
	
	//-- icFuncDestroyWnd
	private void icFuncDestroyWnd(int wnd)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			// Releasing the capture here keeps m_captureWndCount in step with the windows that are
			// still registered.
			if (wndItem.captured)
			{
				--m_captureWndCount;
				wndItem.captured = false;
			}

			//delete from list
			m_wndList.Remove(wndItem);
			
			//delete from map
			m_wndMap.Remove(wnd);
		}
	}
	
	//-- icFuncBeginDraw
	private void icFuncBeginDraw(int wnd, int x, int y, int w, int h)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			// A native paint pass is BeginDraw followed by Draw* calls that append elements.
			// EndDraw does nothing, so the elements are repainted every Unity frame until the next
			// BeginDraw clears them.
			wndItem.beginNewDraw();
		}
	}
	
	//-- icFuncDrawImage
	private void icFuncDrawImage(int wnd, string imgPath, int x, int y)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			TextureToDraw texture = new TextureToDraw(wndItem, imgPath, x, y);
			wndItem.addElementToDraw(texture);
		}
	}
	
	//-- icFuncGetImageSize
	private bool icFuncGetImageSize(string imgPath, IntPtr pw, IntPtr ph)
	{
		// Both sizes are written as 0 and true is returned for every path.
		Marshal.WriteInt32(pw, 0);
		Marshal.WriteInt32(ph, 0);
		
		return true;
	}
	
	//-- icFuncGetPixelColor
	private UInt32 icFuncGetPixelColor(string imgPath, int x, int y)
	{
		// Returns all bits set for every image and position.
		return uint.MaxValue;
	}
	
	//-- icFuncDrawImageClip
	private void icFuncDrawImageClip(int wnd, string imgPath, int dstx, int dsty, int dstw, int dsth, int srcx, int srcy, int srcw, int srch)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			TextureClipToDraw texture = new TextureClipToDraw(wndItem, imgPath, dstx, dsty, dstw, dsth, srcx, srcy, srcw, srch);
			wndItem.addElementToDraw(texture);
		}
	}
	
	//-- icFuncDrawColorBlock
	private void icFuncDrawColorBlock(int wnd, UInt32 color, int x, int y, int w, int h)
	{
		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			ColorBlockToDraw block = new ColorBlockToDraw(wndItem, color, x, y, w, h);
			wndItem.addElementToDraw(block);
		}
	}
	
	//-- icFuncDrawTextBlock
	private void icFuncDrawTextBlock(int wnd, IntPtr pText, int textLen, string font, int size, bool bold, UInt32 color, int x, int y, int w, int h, int hAlign, int vAlign, bool underline, int nExParams, IntPtr exParams)
	{		
		Byte[] textBuf = new Byte[textLen];
		// Exactly textLen bytes are copied and decoded as GB2312, before the window lookup; a
		// textLen of 0 yields an empty string.
		Marshal.Copy(pText, textBuf, 0, textLen);

		//decode gb2312 text
		String text = MemoryUtil.gb2312encoding.GetString(textBuf);

		ICWND wndItem = null;
		if (m_wndMap.TryGetValue(wnd, out wndItem))
		{
			// The font name, underline flag and extra parameters are not passed on; TextToDraw
			// uses the shared dynamic text style.
			TextToDraw textToDraw = new TextToDraw(wndItem, text, size, bold, color, x, y, w, h, hAlign, vAlign, underline);
			wndItem.addElementToDraw(textToDraw);
		}
	}

	//-- icFuncCalcTextSize
	public void icFuncCalcTextSize(int wnd, IntPtr pText, int textLen, string font, int size, bool bold, IntPtr pw, IntPtr ph, int nExParams, IntPtr exParams)
	{
		Byte[] textBuf = new Byte[textLen];
		Marshal.Copy(pText, textBuf, 0, textLen);

		//decode gb2312 text
		String text = MemoryUtil.gb2312encoding.GetString(textBuf);

		//create new style to avoid messing up exist dynamicTextStyle
		GUIStyle style = new GUIStyle(GameKernalObjects.dynamicTextStyle);
		style.wordWrap = true;
		style.fontSize = size;
		if (bold)
		{
			style.fontStyle = FontStyle.Bold;
		}

		GUIContent text_content = new GUIContent(text);

		// pw is read as the wrap width and left unchanged; only ph is written. Example: a
		// CalcHeight of 47.2 for width 200 is rounded up and written as 48.
		int maxWidth = Marshal.ReadInt32(pw);
		float textHeight = style.CalcHeight(text_content, (float)maxWidth);

		Marshal.WriteInt32(ph, Mathf.CeilToInt(textHeight));
	}

	//-- icFuncEndDraw
	private void icFuncEndDraw(int wnd)
	{
		// do nothing
	}
	
	//-- icFuncOpenWindow
	private void icFuncOpenWindow(int icwnd, string exParams)
	{
	}
	
	//-- icFuncReadFile
	private System.IntPtr icFuncReadFile(String filename, System.IntPtr bufLen)
	{
		//read file
		Byte[] fileContents = ResourcePathBuilder.getLKPlatformFileContent(filename);
		// Memory from AllocHGlobal is not garbage-collected; the library must hand the pointer
		// back to icFuncFreeFileContent, registered as funcFreeFileCount.
		Marshal.WriteInt32(bufLen, fileContents.Length);
		
		//alloc unmanaged memory
		IntPtr unmanagedPtr = Marshal.AllocHGlobal(fileContents.Length);
		Marshal.Copy(fileContents, 0, unmanagedPtr, fileContents.Length);
		
		return unmanagedPtr;
	}
	
	//-- icFuncFreeFileContent
	private void icFuncFreeFileContent(System.IntPtr fileContent)
	{
		//some mysterious nutty error...
		try
		{
			// Exceptions from freeing are swallowed, so this callback never throws into native
			// code.
			Marshal.FreeHGlobal(fileContent);
		}
		catch (Exception)
		{
		}
	}
	
	//-- ICFuncPlaySoundEffect
	private void ICFuncPlaySoundEffect(String soundFile)
	{
	}
	
	//-- transform screen pos to local pos
	private Vector2 screenPosToClient(int x, int y)
	{
		Vector2 pos = new Vector2();
		// In standalone mode fixed offsets are subtracted, so (212, 400) becomes (100, 10).
		// Otherwise DllWrapper.ScreenToClient is used with the current window handle, and a failed
		// conversion returns (0, 0).
		if (Com.isStandaloneEnabled)
		{
			int LOGO_HEIGHT = 112;
			int TITLE_HEIGHT = 390;
			pos.Set(x - LOGO_HEIGHT, y - TITLE_HEIGHT);
		}
		else
		{
			DllWrapper.Point screenPos = new DllWrapper.Point();
			screenPos.x = x;
			screenPos.y = y;
			bool transOK = DllWrapper.ScreenToClient(DllWrapper.currentWindowHandle, ref screenPos);
			if (transOK)
			{
				pos.Set(screenPos.x, screenPos.y);
			}
		}
		return pos;
	}
	
	//-- transform local pos to screen pos
	private Vector2 clientPosToScreen(int x, int y)
	{
		Vector2 pos = new Vector2();
		if (Com.isStandaloneEnabled)
		{
			int LOGO_HEIGHT = 112;
			int TITLE_HEIGHT = 390;
			// The inverse of screenPosToClient: in standalone mode (100, 10) becomes (212, 400),
			// and a failed conversion returns (0, 0).
			pos.Set(LOGO_HEIGHT + x, TITLE_HEIGHT + y);
		}
		else
		{
			DllWrapper.Point clientPos = new DllWrapper.Point();
			clientPos.x = x;
			clientPos.y = y;
			bool transOK = DllWrapper.ClientToScreen(DllWrapper.currentWindowHandle, ref clientPos);
			if (transOK)
			{
				pos.Set(clientPos.x, clientPos.y);
			}
		}
		return pos;
	}
	
	//-- bring to front
	private void bringToFront(ICWND wnd)
	{
		// A window that is not in the list is left alone.
		int wndIndex = m_wndList.IndexOf(wnd);
		if (wndIndex == -1)
		{
			return;
		}
		
		//move down from old pos
		for (int i = wndIndex + 1, count = m_wndList.Count; i < count; ++i)
		{
			// Shifts each later entry one slot toward the front, then writes the window into the
			// last slot. Example: bringing B forward in [A,B,C,D] gives [A,C,D,D] and then
			// [A,C,D,B].
			m_wndList[i - 1] = m_wndList[i];
		}
		
		//move last one
		m_wndList[m_wndList.Count - 1] = wnd;
	}
}
