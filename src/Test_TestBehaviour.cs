/*
 * Calls a native add through DllWrapper. It fills a parameter struct with x=10, y=1 and two
 * callbacks, passes the struct by ref and logs the returned int. Each callback copies len bytes
 * from a native pointer, decodes them with MemoryUtil.gb2312encoding and logs the text with its
 * result.
 */
using UnityEngine;
using System;

public class Test_TestBehaviour : MonoBehaviour
{
/// <summary>
/// Held as a field, so the two delegates inside stay referenced for as long as this component
/// lives.
/// </summary>
DllWrapper.AddParam m_addParam;
	// Use this for initialization
	void Awake ()
	{
	
	}

	void Start ()
	{
		m_addParam = new DllWrapper.AddParam ();
		m_addParam.x = 10;
		m_addParam.y = 1;

		m_addParam.afterAddOperation = new DllWrapper.AfterAddOperation (operation1);
		m_addParam.afterAddOperation2 = new DllWrapper.AfterAddOperation2 (operation2);

		int result = DllWrapper.add (ref m_addParam);

		Debug.Log (result);
	}
	
	void operation1 (int result, IntPtr pText, int len)
	{
		byte[] acByte = new byte[len];
		// Copies exactly len bytes, so pText must point to at least len readable bytes during the
		// callback. A len of 0 gives an empty string.
		System.Runtime.InteropServices.Marshal.Copy (pText, acByte, 0, len);
		string s = MemoryUtil.gb2312encoding.GetString (acByte);
		Debug.Log (String.Format ("{0}, {1}", result, s));
	}

	void operation2 (int result, IntPtr pText, int len)
	{
		byte[] acByte = new byte[len];
		System.Runtime.InteropServices.Marshal.Copy (pText, acByte, 0, len);
		string s = MemoryUtil.gb2312encoding.GetString (acByte);
		Debug.Log (String.Format ("{0}, {1}", result, s));
	}
}
