/*
 * Unity component that hands its lifecycle to the shared BagViewDllInterface: Start fetches and,
 * in standalone mode, initialises it, OnGUI polls mouse input then draws, and quitting finalizes
 * it.
 */
using UnityEngine;

public class BagViewBehaviour : MonoBehaviour
{
	private BagViewDllInterface m_bagDllInterface;

  public void showInventory() {	
		m_bagDllInterface.showContent(DllWrapper.SICV_INVETORY, true);
  }

  public void showPresentCenter() {
	  m_bagDllInterface.showContent(DllWrapper.SICV_PRESENT_CENTER, true);
  }

  void Start () {
	  m_bagDllInterface = BagViewDllInterface.instance;

	  if (Com.isStandaloneEnabled) {
		  m_bagDllInterface.initDll(5, 0);
	  }
  }

	void OnGUI () {
		m_bagDllInterface.detectMouseEvent();
		m_bagDllInterface.draw();
	}

  void OnApplicationQuit () {
		m_bagDllInterface.finalize();
  }

}
