/*
 * Plays named audio clips described by XML config entries, each clip on its own GameObject with an
 * AudioSource under a shared container. Initialize must run first, because it fills the
 * name-to-config map and creates the container that waitToPlayAudio parents sources to. PlayAudio
 * starts a coroutine that asks the resource manager for the clip. When the clip is not available
 * yet, a load is started and AudioLoadListener calls PlayAudio again when it finishes. Volume is
 * the config volume times a music or sound factor, and the two source maps let those factors be
 * changed later.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-clip settings read from one audio XML element: m_id is the resource id passed to the
/// resource manager, and m_volume is the base volume before the music or sound factor is applied.
/// </summary>
public class AudioCfg
{
    public string m_name;
    public int m_id;
    public bool m_is3d;
    public float m_volume;

    public AudioCfg(string name, int id, bool is3d, float volume)
    {
        this.m_name = name;
        this.m_id = id;
        this.m_is3d = is3d;
        this.m_volume = volume;
    }
}

public class AudioState
{
    public AudioSource m_audioSource;
    public AudioCfg m_cfg;
    public float m_startTime;
}

public class AudioManager
{
    /// <summary>
    /// Resource-load callback that keeps the arguments of one play request so the request can be
    /// replayed once the clip has loaded; the start, progress, error and byte-array callbacks do
    /// nothing, so a failed load never plays.
    /// </summary>
    public class AudioLoadListener : IResourceLoadSubscriber
    {
		private AudioCfg	m_audioCfg;
		private float		m_delayTime;
		private float		m_duration;
		private bool		m_loop;
        private bool        m_isBgMusic;
        public AudioLoadListener(AudioCfg cfg, float delayTime, bool loop, float duration, bool isBgMusic)
		{
			m_audioCfg	= cfg;
			m_delayTime	= delayTime;
			m_duration	= duration;
			m_loop		= loop;
            m_isBgMusic = isBgMusic;
		}
        public void onLoadStart(ResourceItem item) { }
        public void onLoadProgress(ResourceItem item, float progress) { }
        public void onLoadError(ResourceItem item, string error) { }
        public void onLoadEnd(ResourceItem item, byte[] fileBytes) { }
        /// <summary>
        /// Both asset-style completions replay PlayAudio with the stored arguments, which repeats
        /// the lookup in getAudioClip and starts the delay over from this moment.
        /// </summary>
        public void onLoadEnd(ResourceItem item, AssetBundle bundle)
		{
            AudioManager.instance.PlayAudio(m_audioCfg.m_name, m_delayTime, m_loop, m_duration, m_isBgMusic);
		}
        public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
		{
            AudioManager.instance.PlayAudio(m_audioCfg.m_name, m_delayTime, m_loop, m_duration, m_isBgMusic);
		}
    }

    /// <summary>
    /// Created once by the static constructor; the private constructor keeps other code from making
    /// a second manager.
    /// </summary>
    private static readonly AudioManager s_instance;
    private static readonly byte[] c_staticLocker = new byte[0];
    public static AudioManager instance
    {
        get { return s_instance; }
    }

    /// <summary>
    /// Keyed by audio name; when the XML repeats a name, the first entry is kept.
    /// </summary>
    private static Dictionary<string, AudioCfg> s_audioCfgMap;
    /// <summary>
    /// Name-to-source maps read only by the volume setters; each keeps one source per name,
    /// replaced only once the stored source has been destroyed.
    /// </summary>
    private Dictionary<string, AudioSource> m_musicMap;
    private Dictionary<string, AudioSource> m_soundMap;

    private GameObject m_audioContainer;

    /// <summary>
    /// Multipliers for music and sound volumes, starting at 1 so configured volumes play unchanged.
    /// </summary>
    private float m_musicFactor;
    private float m_soundFactor;

    private AudioManager()
    {
        s_audioCfgMap = new Dictionary<string, AudioCfg>();
        m_musicMap = new Dictionary<string, AudioSource>();
        m_soundMap = new Dictionary<string, AudioSource>();
        m_soundFactor = 1.0f;
        m_musicFactor = 1.0f;
    }
    static AudioManager()
    {
        if (s_instance == null)
        {
            lock (c_staticLocker)
            {
                if (s_instance == null)
                {
                    s_instance = new AudioManager();
                }
            }

        }
    }

    /// <summary>
    /// Returns false only for a null document. If an audio element lacks any of the name, id, is3D
    /// or volume attributes, the indexer returns null and the .Value access throws.
    /// </summary>
    public bool Initialize(XmlDocument doc)
    {
        if (doc == null)
        {
            Debug.LogError("can not find XmlDocument.");
            return false;
        }
        XmlNodeList audioNodes = doc.GetElementsByTagName("audio");
        int nodeCount = audioNodes.Count;
        for (int i = 0; i < nodeCount; i++)
        {
            XmlNode node = audioNodes.Item(i);
            string name = node.Attributes["name"].Value;
            int id = XmlConvert.ToInt32(node.Attributes["id"].Value);
            // Any nonzero is3D value counts as true, so "2" gives true and "0" gives false.
            bool is3d = int.Parse(node.Attributes["is3D"].Value) == 0 ? false : true;
            // Invariant culture makes "0.5" parse as one half whatever the device locale is.
            float volume = float.Parse(node.Attributes["volume"].Value, CultureInfo.InvariantCulture);

            if (!s_audioCfgMap.ContainsKey(name))
            {
                s_audioCfgMap.Add(name, new AudioCfg(name, id, is3d, volume));
            }
            else
            {
                Debug.LogError("id conflict.");
            }
        }

        m_audioContainer = new GameObject("audioContainer");
        m_audioContainer.transform.position = Vector3.zero;
        m_audioContainer.transform.localEulerAngles = Vector3.zero;
        m_audioContainer.transform.localScale = new Vector3(1, 1, 1);

        return true;
    }

    /// <summary>
    /// Returns at once; the clip plays later in a coroutine run by GameKernalObjects.s_gres, so the
    /// caller cannot learn from here whether the name was known or the clip was found.
    /// </summary>
    public void PlayAudio(string name, float delayTime = 0.0f, bool loop = false, float duration = 0.0f, bool isBgMusic = false)
    {
        GameKernalObjects.s_gres.StartCoroutine(waitToPlayAudio(name, delayTime, loop, duration, isBgMusic));
    }

    public void StopAudio(string audioName, float duration = 0.0f)
    {
        // Sources are GameObjects named after the audio name, so this finds one active object with
        // that name and destroys it after duration seconds; if several copies are playing, only
        // the one Find returns is stopped.
        GameObject audio = GameObject.Find(audioName);
        if (audio != null)
        {
            GameObject.Destroy(audio, duration);
        }
        else
        {
            Debug.LogWarning("can not find audio source. " + audioName);
            return;
        }
    }

    /// <summary>
    /// True whenever an object with that name carries an AudioSource, whether or not it is still
    /// sounding.
    /// </summary>
    public bool IsPlaying(string audioName, bool isBgMusic = false)
    {
        GameObject audio = GameObject.Find(audioName);
        if (audio != null && audio.GetComponent<AudioSource>()!=null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rescales every recorded music source that is still alive; a config volume of 0.8 with factor
    /// 0.5 gives 0.4. Sources started later pick up the new factor in waitToPlayAudio.
    /// </summary>
    public void ChangeMusicVolume(float musicFactor)
    {
        m_musicFactor = musicFactor;
        foreach (KeyValuePair<string, AudioSource> keyValuePair in m_musicMap)
        {
            if (keyValuePair.Value != null)
            {
                AudioCfg cfg = null;
                if (s_audioCfgMap.TryGetValue(keyValuePair.Key, out cfg))
                {
                    keyValuePair.Value.volume = cfg.m_volume * m_musicFactor;
                }
            }
        }
    }

    public void ChangeSoundVolume(float soundFator)
    {
        m_soundFactor = soundFator;
        foreach (KeyValuePair<string, AudioSource> keyValuePair in m_soundMap)
        {
            if (keyValuePair.Value != null)
            {
                AudioCfg cfg = null;
                if (s_audioCfgMap.TryGetValue(keyValuePair.Key, out cfg))
                {
                    keyValuePair.Value.volume = cfg.m_volume * m_soundFactor;
                }
            }
        }
    }

    /// <summary>
    /// The clip is fetched before the delay, so an unloaded clip hands the whole request to
    /// AudioLoadListener and this run ends without waiting. An unknown name ends the coroutine
    /// silently.
    /// </summary>
    IEnumerator waitToPlayAudio(string name, float delayTime, bool loop, float duration, bool isBgMusic = false)
    {
        AudioClip clip = null;
        AudioCfg cfg = null;

        if (s_audioCfgMap.TryGetValue(name, out cfg))
        {
			clip = getAudioClip(cfg, delayTime, loop, duration, isBgMusic);
            if (clip != null)
            {
                if (delayTime > 0.0f)
                {
                    yield return new WaitForSeconds(delayTime);
                }

                GameObject audio = new GameObject(name);
                AudioSource source = audio.AddComponent<AudioSource>();
                source.playOnAwake = false;
                source.Stop();
				source.clip = clip;
                float length = clip.length;
                if (loop)
                {
                    source.loop = true;
                }
                else
                {
                    // A non-looping source gets a DestroySelfByTime whose m_time is the clip
                    // length, or duration when that is positive, so a 3.2 s clip with duration 0
                    // gives 3.2. Looping sources get none and stay until StopAudio removes them.
                    DestroySelfByTime script = source.gameObject.AddComponent<DestroySelfByTime>();
					if(duration<=0.0f)
					{
						script.m_time = length;
					}
					else
					{
						script.m_time = duration;
					}
                }
                audio.transform.parent = m_audioContainer.transform;

                if (isBgMusic)
                {
                    source.volume = cfg.m_volume * m_musicFactor;
                    // Destroyed Unity objects compare equal to null, so a finished source's entry
                    // is taken over by the next source with the same name.
                    if (!m_musicMap.ContainsKey(name))
                        m_musicMap.Add(name, source);
                    else if (m_musicMap[name] == null)
                        m_musicMap[name] = source;
                }
                else
                {
                    source.volume = cfg.m_volume * m_soundFactor;
                    if (!m_soundMap.ContainsKey(name))
                        m_soundMap.Add(name, source);
                    else if (m_soundMap[name] == null)
                        m_soundMap[name] = source;
                }
                source.Play();
            }
            yield return 0;
        }
    }

    private AudioClip getAudioClip(AudioCfg cfg, float delayTime, bool loop, float duration, bool isBgMusic)
	{
		AudioClip	clip= null;
		// In packed mode the resource is an AssetBundle whose main asset is the clip; otherwise
		// the resource itself is cast to AudioClip.
		if(Com.USE_PACK)
		{
			AssetBundle		bundle	= GameKernalObjects.resourceManager.getResource(cfg.m_id) as AssetBundle;
			if(bundle!=null)
			{
				clip	= (AudioClip)bundle.mainAsset;
			}
		}
		else
		{
			clip = (AudioClip)GameKernalObjects.resourceManager.getResource(cfg.m_id);
		}
		
		// A null clip starts an asynchronous load of the item registered under the config id,
		// passing along the play arguments so the listener can replay the request; the caller
		// still receives null.
		if(clip==null)
		{
			if (cfg != null)
			{
				ResourceItem reItem = GameKernalObjects.getResourceItem(cfg.m_id);
				if(reItem != null)
				{
					GameKernalObjects.resourceManager.load(reItem, new AudioLoadListener(cfg, delayTime, loop, duration, isBgMusic));
				}
				else
				{	
					Debug.LogError("ResourceItem == null"+ cfg.m_id);
				}
					
			}
			else
            {
				Debug.LogError("audioCfg == null" );
            }
		}
		return clip;
	}
}
