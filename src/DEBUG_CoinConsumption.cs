/*
 * Records coin counters once per second into a rolling history of at most 100 samples. After each
 * render of the camera it is attached to, it draws three GL line graphs across the screen. The red
 * line is fixed at the top and stands for the launched total. The green line plots
 * returned/launched and the yellow line plots destroyed/launched. Drawing only happens while
 * Com.GUI_VISUAL is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DEBUG_CoinConsumption : MonoBehaviour {
	
	private const int maxDataNode = 100;
	private Material m_lineMaterial;
	
	private LinkedList<Vector3>	m_dataList;
	private Color				m_totalColor = Color.red;
	private Color				m_returnedColor = Color.green;
	private Color				m_consumedColor = Color.yellow;
	
	private void Awake () {
		if (!m_lineMaterial) {
			// The shader is built from inline source. It alpha-blends, writes no depth, culls
			// nothing and takes colours from the vertices, so GL.Color applies.
			m_lineMaterial = new Material( "Shader \"Lines/Colored Blended\" {" +
				"SubShader { Pass { " +
				"    Blend SrcAlpha OneMinusSrcAlpha " +
				"    ZWrite Off Cull Off Fog { Mode Off } " +
				"    BindChannels {" +
				"      Bind \"vertex\", vertex Bind \"color\", color }" +
				"} } }" );
			// HideAndDontSave keeps the material and shader out of the hierarchy and stops them
			// being saved or unloaded with scenes.
			m_lineMaterial.hideFlags = HideFlags.HideAndDontSave;
			m_lineMaterial.shader.hideFlags = HideFlags.HideAndDontSave;
		}
		
		m_dataList = new LinkedList<Vector3>();
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(checkCoinInfo());
	}
	
	/// <summary>
	/// Takes one sample as (launched, returned, destroyed). It then waits one second and starts a
	/// fresh coroutine instead of looping.
	/// </summary>
	IEnumerator checkCoinInfo () {
		GameStatics gs = GameStatics.instance;
		Vector3 newNode = new Vector3(gs.DEBUG_coinLaunched, gs.DEBUG_coinReturned, gs.DEBUG_coinDestroyed);
				
		// Drops the oldest sample so the list never grows past maxDataNode.
		if (m_dataList.Count >= maxDataNode) {
			m_dataList.RemoveFirst();
		}
		m_dataList.AddLast(newNode);
		
		yield return new WaitForSeconds(1);
		StartCoroutine(checkCoinInfo());
	}
	
	void OnPostRender () {
		if (!Com.GUI_VISUAL) return;
		
		m_lineMaterial.SetPass(0);
		GL.LoadOrtho();
		
		LinkedListNode<Vector3> Node1 = m_dataList.First;
		LinkedListNode<Vector3> Node2 = null;
		float x = 0;
		// len is the number of segments, so x/len maps segment x to a 0..1 screen fraction. With
		// 100 samples, segment 0 spans 0 to 1/99. With a single sample, the loop exits before any
		// division.
		float len = m_dataList.Count - 1;
		Vector3 begin = new Vector3();
		Vector3 end = new Vector3();
		
		while (Node1 != null) {
			Node2 = Node1.Next;
			
			if (Node2 == null) break;
			
			Vector3 v1 = Node1.Value;
			Vector3 v2 = Node2.Value;
			
			GL.Begin(GL.LINES);
			GL.Color(m_totalColor);
			begin.Set(x/len, 1, 0);
			end.Set((x+1)/len, 1, 0);
			GL.Vertex(begin);
			GL.Vertex(end);
			GL.End();
						
			GL.Begin(GL.LINES);
			GL.Color(m_returnedColor);
			// Plots the y-value returned/launched. For example, 150 returned of 200 launched gives
			// 0.75, which is three quarters of the screen height.
			begin.Set(x/len, v1.y/v1.x, 0);
			end.Set((x+1)/len, v2.y/v2.x, 0);
			GL.Vertex(begin);
			GL.Vertex(end);
			GL.End();
			
			GL.Begin(GL.LINES);
			GL.Color(m_consumedColor);
			GL.Vertex3(x/len, v1.z/v1.x, 0);
			GL.Vertex3((x+1)/len, v2.z/v2.x, 0);
			GL.End();
			
			x++;
			Node1 = Node2;
		}
	}
	
	/// <summary>
	/// Converts pixel coordinates to the 0..1 space set by GL.LoadOrtho. It must be called between
	/// GL.Begin and GL.End.
	/// </summary>
	void drawGLLine (float x1, float y1, float x2, float y2) {
		GL.Vertex(new Vector3(x1/Screen.width, y1/Screen.height, 0));
		GL.Vertex(new Vector3(x2/Screen.width, y2/Screen.height, 0));
	}
}
