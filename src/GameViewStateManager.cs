using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps one shared instance that records the current view state, starting at idle. Assigning the
/// state notifies the registered listeners.
/// </summary>
public class GameViewStateManager {
	
	private GameViewState m_currentState;
	
	private ArrayList m_stateListeners;
	
	private GameViewStateManager() 
	{
		m_currentState = GameViewState.idle;
		m_stateListeners = new ArrayList();
	}
	
	private static readonly GameViewStateManager c_instance;
	
	private static readonly byte[] c_staticLocker = new byte[0];
	
	/// <summary>
	/// The runtime runs a static constructor only once per type, so exactly one instance is created
	/// here.
	/// </summary>
	static GameViewStateManager()
	{
		if(c_instance == null)
		{
			lock(c_staticLocker)
			{
				if(c_instance == null)
				{
					c_instance = new GameViewStateManager();
				}
			} 
		}
	}

	public GameViewState currentState
	{
		get
		{
			return m_currentState;
		}
		// Every assignment notifies all listeners, even when the new value equals the old one.
		// Each listener receives the manager and reads currentState from it.
		set
		{
			m_currentState = value;
			foreach(IGameViewStateChangeListener listener in m_stateListeners)
			{
				listener.gameViewStateChanged(this);
			}
		}
	}
	
	public static GameViewStateManager instance 
	{
		get{
			return c_instance;
		}
	}
}
