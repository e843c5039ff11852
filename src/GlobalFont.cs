/*
 * Holds one UIFont shared across the program; batchComplete in the startup entry assigns it.
 */
using UnityEngine;

/// <summary>
/// 全局字体配置
/// </summary>
public static class GlobalFont 
{
	private static UIFont m_uiFont;
	
	public static UIFont font
	{
		get
		{
			return m_uiFont;
		}
		set
		{
			m_uiFont = value;
		}
	}
}
