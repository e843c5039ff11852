/*
 * Lazily created singleton that builds the forest party scene once, keeps a started flag set by
 * callers, and hides fog and the main camera on Enter, restoring both on Exit; Update is empty.
 */
using LitJson;
using UnityEngine;

public class ForestPartyManager
{
    private BuildForestPartyScene m_buildFpScene;   //林间聚会场景

    private bool m_isShow;   //聚会是否开始

    private static ForestPartyManager s_instance;

    /// <summary>
    /// Private, so the scene is built only once, on the first read of Instance.
    /// </summary>
    private ForestPartyManager()
    {
        m_buildFpScene = new BuildForestPartyScene();
        m_buildFpScene.Build();
        m_isShow = false;
    }

    public bool IsShow
    {
        get { return m_isShow; }
        set { m_isShow = value; }
    }

    public void Enter()
    {
        Debug.Log("enter forest party...");
        RenderSettings.fog = false;
        GameKernalObjects.s_mainCamera.enabled = false;
    }

    public void Update()
    {
    }

    public void Exit()
    {
        Debug.Log("exit forest party...");
        // Sets fog back to true whatever it was before Enter.
        RenderSettings.fog = true;
        GameKernalObjects.s_mainCamera.enabled = true;
    }

    public static ForestPartyManager Instance
    {
        get
        {
            // The first access creates the instance and builds the scene.
            if (s_instance == null)
            {
                s_instance = new ForestPartyManager();
            }
            return s_instance;
        }
    }
}
