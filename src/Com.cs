/*
 * Holds process-wide tuning values and runtime flags as static fields that other code reads and
 * writes directly. The static constructor runs praseComXml once, before the first use of any
 * static field or method. That step loads Com.xml from the streaming assets folder and can
 * override USE_PACK; every other field keeps its initializer. Reading the const STANDARD_FPS does
 * not run the constructor, because C# inlines consts at the use site.
 */
using UnityEngine;
using System.Xml;
using System.IO;


//use for normal variable
public class Com
{
	//常量接口部分
    public const int STANDARD_FPS = 60;//60帧
    public static float BULLET_INTERVAL = 0.25f;//子弹准星间隔

    public static float BULLET_MASS = 1.0f;

    public static float STATIC_FRIC = 0.5f;

    public static float DYNAMI_FRIC = 0.5f;

    public static float BOUNCINESS = 0.2f;//弹性系数

    public static float AUTO_RUN_TIME = 0.3f; //分系统开启到游戏运行的过度时间
    public static bool GUI_VISUAL = false; //光源的调试器

    public static bool AUTO_RUN = false; //强制运行游戏

    public static bool USE_PACK = true;

    public static bool isStandaloneEnabled = false; //是否从单机玩法进入的小游戏

    public static bool isSmallGamePlaying = false; 

    public static DropItemSubType smallGameType = DropItemSubType.DropItemSubType_None;

    public static bool PAUSE_ROU = false;

    public static bool PAUSE_MOVE = false;

    public static bool isJackpotAwarding = false;

    public static bool PAUSE_STRIKE = false;

	public static bool NO_PARTICLE = false;

	public static bool FIRST_GAME = false;

	public static bool IS_INIT_DESKTOP = false;
	/// <summary>
	/// Because the XML is read here, any read of USE_PACK already sees the file's value, or the
	/// initializer's true when the file is absent.
	/// </summary>
	static Com ()
    {
        praseComXml ();
    }
		
	    /// <summary>
	    /// Only writes an error log when condition is false; it neither throws nor stops execution,
	    /// so the caller keeps running.
	    /// </summary>
	    public static void Assert(bool condition, string error)
		{
				if (condition == false) {
						Debug.LogError ("assert failed! " + error); 
				}
		}
		
	/// <summary>
	/// Returns null when the file is absent, and callers must check for that. A file that exists
	/// but is malformed makes Load throw instead.
	/// </summary>
	public static XmlDocument GetXmlDocumentFromPack(string fileName)
	{
		string src = Application.streamingAssetsPath+"/"+fileName;
		if(!File.Exists(src))
		{
			Debug.LogError("error.");
			return null;	
		}
		
		XmlDocument doc = new XmlDocument();
		// With no resolver, the document does not fetch external DTDs or entities while loading.
		doc.XmlResolver = null;
		doc.Load(src);
		
		return doc;
	}
		
	 //读取本地的xml
    private static  void praseComXml()
    {
        XmlDocument doc = GetXmlDocumentFromPack("Com.xml");
        if (doc == null)
        {
            return;
        }
	
        XmlNode rootNode = doc.SelectSingleNode("Root");
        if (rootNode != null)
        {
            XmlNode comNode = rootNode.SelectSingleNode("game");
            if (comNode != null)
            {
                // The attribute is parsed as a float. Any value below 1 (for example "0" or "0.5")
                // gives false, and "1" or higher gives true. A missing attribute or non-numeric
                // text throws here.
                USE_PACK = (float.Parse(comNode.Attributes["USE_PACK"].Value) < 1 ? false : true);
            }

            comNode = rootNode.SelectSingleNode("bulllet");
            if (comNode != null)
            {
				
            }
			
			 comNode = rootNode.SelectSingleNode("test");
            if (comNode != null)
            {
				
            }

        }
    }
}
