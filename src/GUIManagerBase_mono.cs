/*
 * Base GUI manager that keeps a registry of windows by integer id and a theme table per window
 * loaded from XML. Awake creates both maps, so initTopElementConfig and addWindow need it to have
 * run, and a subclass that overrides Awake must call the base. The window calls look the id up and
 * do nothing for an unknown id. getWindowAssets turns a theme's resource ids into ResourceItem
 * objects, and showMessageBox builds a message box whose component type a subclass provides.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;

public class GUIManagerBase_mono : MonoBehaviour 
{
	protected Dictionary<int, WindowBaseBehaviour_mono> m_windowMap;

    protected class GUITopElementItem
    {
        public int id;
        public Dictionary<int, GUITopElementTheme> m_themeMap;
        public GUITopElementItem(int id)
        {
            this.id = id;
            this.m_themeMap = new Dictionary<int, GUITopElementTheme>();
        }

        public void addTheme(int themeId, GUITopElementTheme theme)
        {
            this.m_themeMap.Add(themeId, theme);
        }

        /// <summary>
        /// Returns the theme's own list rather than a copy, or null when the theme id is unknown.
        /// </summary>
        public System.Collections.ArrayList getAssets(int themeId)
        {
            GUITopElementTheme theme = null;
            if (m_themeMap.TryGetValue(themeId, out theme))
            {
                return theme.resources;
            }
            return null;
        }
    }


    protected class GUITopElementTheme
    {
        public int themeId;
        public System.Collections.ArrayList resources;
        public GUITopElementTheme(int themeId)
        {
            this.themeId = themeId;
            this.resources = new System.Collections.ArrayList();
        }

        public void addResource(GUITopElementResource resource)
        {
            this.resources.Add(resource);
        }
    }


    protected class GUITopElementResource
    {
        public int resourceID;
        public GUITopElementResource(int resourceID)
        {
            this.resourceID = resourceID;
        }
    }

    protected Dictionary<int, GUIManagerBase_mono.GUITopElementItem> m_TopElementConfigMap;


	protected virtual void Awake()
	{
		m_windowMap = new Dictionary<int, WindowBaseBehaviour_mono>();
        m_TopElementConfigMap = new Dictionary<int, GUIManagerBase_mono.GUITopElementItem>();
	}

	public virtual void initialize()
	{

	}

    public System.Collections.ArrayList getWindowAssets(int windowId, int themeId)
    {
        System.Collections.ArrayList assets = null;
        GUIManagerBase_mono.GUITopElementItem item = null;
        // Returns null when either the window id or the theme id is unknown. Ids that
        // GameKernalObjects cannot resolve are skipped, so a theme whose resources all fail gives
        // an empty list.
        if (m_TopElementConfigMap.TryGetValue(windowId, out item))
        {
            System.Collections.ArrayList resources = item.getAssets(themeId);
            if (resources == null)
                return null;

            assets = new System.Collections.ArrayList();
            foreach (GUITopElementResource resource in resources)
            {
                ResourceItem ri = GameKernalObjects.getResourceItem(resource.resourceID);
                if(ri != null)
                    assets.Add(ri);
            }

            return assets;
        }
        return null;
    }

    /// <summary>
    /// Expects item elements with an id; each holds theme children with a themeId, and each theme
    /// holds resource children with a resourceID. Dictionary.Add throws on a repeated item id, or
    /// on a repeated theme id within one item. A missing attribute or a non-integer value also
    /// throws, so a bad file stops loading part-way and keeps the items read before it.
    /// </summary>
    public void initTopElementConfig(XmlDocument doc)
    {
        XmlNodeList items = doc.GetElementsByTagName("item");

        foreach (XmlNode item in items)
        {
            int item_id = XmlConvert.ToInt32(item.Attributes["id"].Value);
            GUITopElementItem gameItem = new GUITopElementItem(item_id);
            m_TopElementConfigMap.Add(item_id, gameItem);

            XmlNodeList themes = item.ChildNodes;

            foreach (XmlNode theme in themes)
            {
                int theme_id = XmlConvert.ToInt32(theme.Attributes["themeId"].Value);
                GUITopElementTheme style = new GUITopElementTheme(theme_id);
                gameItem.addTheme(theme_id, style);

                XmlNodeList resources = theme.ChildNodes;

                foreach (XmlNode resource in resources)
                {
                    int resource_id = XmlConvert.ToInt32(resource.Attributes["resourceID"].Value);
                    style.addResource(new GUITopElementResource(resource_id));
                }
            }
        }
    }

	public void addWindow(int windowId, WindowBaseBehaviour_mono windowBehaviour)
	{
		// The first window registered under an id wins, and later registrations with that id are
		// ignored.
		if(m_windowMap.ContainsKey(windowId) == false)
		{
			m_windowMap.Add(windowId, windowBehaviour);
		}
	}
	
	public void showWindow(int windowId)
	{
		WindowBaseBehaviour_mono window = getWindow(windowId);
		if(window != null)
		{
			window.show();
		}
	}
	public void hideWindow(int windowId)
	{
		WindowBaseBehaviour_mono window = getWindow(windowId);
		if(window != null)
		{
			window.hide();
		}
	}
	public void toggleWindow(int windowId)
	{
		WindowBaseBehaviour_mono window = getWindow(windowId);
		if(window != null)
		{
			window.toggle();
		}
	}
	public bool windowIsHide(int windowId)
	{
		WindowBaseBehaviour_mono window = getWindow(windowId);
		if(window != null)
		{
			return window.isHide();
		}
		// An unknown window id counts as hidden.
		return true;
	}
	
	public WindowBaseBehaviour_mono getWindow(int windowId)
	{
		WindowBaseBehaviour_mono window = null;
		m_windowMap.TryGetValue(windowId, out window);
		return window;
	}
	
	public void showMessageBox(string title, string content, NGUIMessageBox_mono.MessageBoxButtonMode buttonMode, 
		guiMouseClick okHandler, string okTitle, guiMouseClick cancelHandler, string cancelTitle)
	{
		GameObject parent = GameObject.Find(nguiCameraName);
	
		GameObject newMessageBoxObj = NGUIComponentFactory.createPanel(parent, "nguiMessageBox" + Time.time, Vector3.zero, true);
		// The base nguiMessageBoxType returns null, so a subclass must override it with an
		// NGUIMessageBox_mono type. For any other component type the as cast gives null.
		var nguiMessageBox = newMessageBoxObj.AddComponent(nguiMessageBoxType) as NGUIMessageBox_mono;
		
		nguiMessageBox.setProperties(title, content, buttonMode, okHandler, okTitle, cancelHandler, cancelTitle);
		nguiMessageBox.show ();
	}


	protected virtual string nguiCameraName
	{
		get
		{
			return "NGUICamera";
		}
	}
	protected virtual Type nguiMessageBoxType
	{
		get
		{
			return null;
		}
	}


}
