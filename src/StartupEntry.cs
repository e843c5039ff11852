/*
 * Drives the shared AUIStage from a MonoBehaviour. Update advances it by the frame time, and OnGUI
 * renders it from the screen origin, then draws a button that toggles the DemoWindow component on
 * the same GameObject.
 */
using UnityEngine;


public class StartupEntry : MonoBehaviour
{
    AUIStage m_auiStage;

    // public functions
    public StartupEntry()
    {

    }

    // <%--- private functions
    void   Awake()
    {
        m_auiStage = AUIStage.instance;
    }

    void   Update()
    {
        m_auiStage.update(Time.deltaTime);
    }

    void   OnGUI()
    {
        // OnGUI can run several times per frame, once per GUI event, so rendering happens here
        // because GUI calls only work inside OnGUI.
        m_auiStage.render(0, 0);

        if (GUI.Button(new Rect(10, 10, 120, 30), "DemoWindow"))
        {
            DemoWindow window = gameObject.GetComponent<DemoWindow>();
            if (window.showing)
            {
                window.CloseDemoWindow();
            }
            else
            {
                window.ShowDemoWindow();
            }
        } else
        if (GUI.Button(new Rect(140, 10, 120, 30), "Animation1"))
        {
        } else
        if (GUI.Button(new Rect(270, 10, 120, 30), "Animation2"))
        {
        }
    }
}
