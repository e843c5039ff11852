/*
 * Keeps the player's audio, quality and screen-mode options in one shared instance. That instance
 * loads them from StreamingAssets/Options.xml when it is created and writes them back through
 * Save. The constructor sets defaults (full volume, unmuted, BEAUTIFUL quality, 1024x708 window)
 * before Load, so a missing node or a missing Root leaves those defaults in place. The properties
 * read and write the fields with no checks; only Load clamps the volume factors. Save updates
 * attributes of nodes already in the file and adds none.
 */
#region import namespace
using UnityEngine;
using System.Xml;
#endregion
public class OptionCfg{
    private float m_musicFactor;
    private float m_soundFactor;

    private bool m_musicIsSilent;
    private bool m_soundIsSilent;
    
    private Quality_E m_curQuality;
    private ScreenMode_E m_curScreen;


    /// <summary>
    /// Assigned only in the static constructor, which runs once before the class is first used, so
    /// instance returns the same object on every call.
    /// </summary>
    private static readonly OptionCfg s_instance;
    private static readonly byte[] c_staticLocker = new byte[0];

    static OptionCfg() {
         if(s_instance == null) {
             lock(c_staticLocker) {
                 if(s_instance == null) {
                     s_instance = new OptionCfg();
                 }
             }
         }
     }

    public static OptionCfg instance {
        get {return s_instance;}
    }

    /// <summary>
    /// Defaults must come before Load, because Load overwrites only the fields whose nodes it
    /// finds.
    /// </summary>
    private OptionCfg(){
        m_musicFactor = 1;
        m_soundFactor = 1;
        m_musicIsSilent = false;
        m_soundIsSilent = false;
        m_curQuality = Quality_E.BEAUTIFUL;
        m_curScreen = ScreenMode_E.WIN_MODE_1024_708;
        Load();
    }

    public float MusicFactor {
        get { return m_musicFactor; }
        set { m_musicFactor = value; }
    }

    public float SoundFactor {
        get { return m_soundFactor; }
        set { m_soundFactor = value; }
    }

    public bool SoundSilent {
        get {return m_soundIsSilent;}
        set {m_soundIsSilent = value;}
    }

    public bool MusicSilent {
        get {return m_musicIsSilent;}
        set {m_musicIsSilent = value;}
    }

    public Quality_E CurQuality {
        get {return m_curQuality;}
        set {m_curQuality = value;}
    }

    public ScreenMode_E CurScreenMode {
        get {return m_curScreen;}
        set {m_curScreen = value;}
    }

    private void Load() {

        XmlDocument doc = new XmlDocument();
        // A null XmlResolver stops the parser from fetching external entities or DTDs while
        // loading.
        doc.XmlResolver = null;
        // ReSharper disable once InconsistentNaming
        string PATH = Application.dataPath + "/StreamingAssets/Options.xml";
        // XmlDocument.Load throws on a missing or malformed file, and nothing here catches it.
        doc.Load(PATH);
        XmlNode root = doc.SelectSingleNode("Root");
        if(root == null) {
            Debug.LogError("error.");
        }

        int parsedValue;
        if(root != null) {
            XmlNode ch = root.SelectSingleNode("music");
            if(ch != null) {
                // A value that fails to parse sets the factor to 0 rather than keeping the
                // default. Out-of-range values are then clamped with a logged error, e.g. 1.4
                // becomes 1 and -0.2 becomes 0.
                float.TryParse(ch.Attributes["value"].Value, out m_musicFactor);
                if(m_musicFactor < 0) {
                    m_musicFactor = 0;
                    Debug.LogError("error.");
                }
                if(m_musicFactor > 1) {
                    m_musicFactor = 1;
                    Debug.LogError("error.");
                }
                // Any nonzero integer counts as muted, so "2" is silent too; int.Parse throws if
                // the attribute is not an integer.
                m_musicIsSilent = int.Parse(ch.Attributes["silence"].Value) == 0 ? false : true;
            }
            ch = root.SelectSingleNode("sound");
            if(ch != null) {
                float.TryParse(ch.Attributes["value"].Value, out m_soundFactor);
                if(m_soundFactor < 0) {
                    m_soundFactor = 0;
                    Debug.LogError("error.");
                }
                if(m_soundFactor > 1) {
                    m_soundFactor = 1;
                    Debug.LogError("error.");
                }
                m_soundIsSilent = int.Parse(ch.Attributes["silence"].Value) == 0 ? false : true;
            }
            ch = root.SelectSingleNode("quality");
            if(ch != null) {
                // The parsed integer is cast to the enum with no range check, and a failed parse
                // gives 0.
                int.TryParse(ch.Attributes["value"].Value, out parsedValue);
                m_curQuality = (Quality_E)parsedValue;
            }
            ch = root.SelectSingleNode("screen");
            if(ch != null) {
                int.TryParse(ch.Attributes["value"].Value, out parsedValue);
                m_curScreen = (ScreenMode_E)parsedValue;
            }
        }
    }

    /// <summary>
    /// Reloads the file from disk and changes attributes in place, so other content in the file is
    /// kept; when Root is missing it logs and writes nothing.
    /// </summary>
    public void Save() {

        var doc = new XmlDocument();
        doc.XmlResolver = null;
        string path = Application.dataPath + "/StreamingAssets/Options.xml";
        doc.Load(path);
        XmlNode root = doc.SelectSingleNode("Root");
        if(root == null) {
            Debug.LogError("error.");
            return;
        }
        XmlNode node = root.SelectSingleNode("music");
        if(node != null) {
            node.Attributes["value"].Value = m_musicFactor.ToString();
            // Silence is written as "1" or "0", which Load reads back as a nonzero test.
            node.Attributes["silence"].Value = m_musicIsSilent ? "1" : "0";
        }
        node = root.SelectSingleNode("sound");
        if(node != null) {
            node.Attributes["value"].Value = m_soundFactor.ToString();
            node.Attributes["silence"].Value = m_soundIsSilent ? "1" : "0";
        }
        node = root.SelectSingleNode("quality");
        if(node != null) {
            // Enums are stored as their integer values to match the casts in Load.
            node.Attributes["value"].Value = ((int)m_curQuality).ToString();
        }
        node = root.SelectSingleNode("screen");
        if(node != null) {
            node.Attributes["value"].Value = ((int)m_curScreen).ToString();
        }

        doc.Save(path);
    }
}
