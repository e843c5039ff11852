/*
 * Plays the entry sound and holds the entry animation still from 0.8 s to 3.8 s. It then polls
 * every frame, and once the animation stops it starts the handsel game and destroys the parent
 * object.
 */
using UnityEngine;
using System.Collections;

public class HandselEnterAni_mono : MonoBehaviour
{
    public UISpriteAnimation m_sprAni; 
	void Start ()
    {
        AudioManager.instance.PlayAudio("jinrucaijin.ogg", 0, false, 0, false);

        StartCoroutine("pause"); 
	}

    //控制帧率停止 
    IEnumerator pause()
    {
        int oldFrameRate = m_sprAni.framesPerSecond; 
        yield return new WaitForSeconds(0.8f);
        m_sprAni.framesPerSecond = 0;
        yield return new WaitForSeconds(3);
        m_sprAni.framesPerSecond = oldFrameRate;
    }
	void Update ()
    {
        if (!m_sprAni.isPlaying)
        {
            MiscGUITips.instance.HideStopFire(); 
            LoadHandselGame.instance.StartHandselGame();
            GameObject.Destroy(gameObject.transform.parent.gameObject);
        }
	}
}
