/*
 * Builds file paths for game resources, most of them rooted at the directory above
 * Application.dataPath, and reads such files, decrypting those whose path ends in ".lk".
 * getLKPlatformFileContent falls back from a plain path to the same path with ".lk" added when the
 * plain file is missing. Inventory icon paths turn a client item id, through a texture-number map,
 * into an "item{n}.png.lk" name under inventory/items. SpriteAtlasManager is a singleton that maps
 * atlas ids to prefab ids read from XML, and turns an atlas id into the UIAtlas component of the
 * prefab it fetches from PrefabManager.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

public class ResourcePathBuilder {

	public const string fileSystemPrefix = "file://";

	//	背包图标配置
	public const string InventoryIcon_Crystal = "Crystal.png.lk";
	public const string InventoryIcon_GoldCoin = "GoldCoin.png.lk";
	public const string InventoryIcon_GameExp = "Exp.png.lk";
	public const string InventoryIcon_KCoin = "item0.png.lk";
	public const string InventoryIcon_GameCoin = "coinPusherGameCoin.png.lk";
	//	背包图标配置 < end >

	/*
		获取streaming asset 路径（只适用于从unity场景中读取资源）
	*/
	public static string buildUnityStreamPath( string rawPath ){
		// No separator is added, so rawPath needs its own leading slash; for example, "/cfg.xml"
		// gives "<streamingAssetsPath>/cfg.xml".
		return string.Format( "{0}{1}", Application.streamingAssetsPath, rawPath ) ;
	}

	/// <summary>
	/// Maps a client item id to the number used in an icon file name; getInventoryItemFullName
	/// reads it.
	/// </summary>
	private static Dictionary<uint, uint> m_clientItemTextureMap = new Dictionary<uint, uint>();

	/*
		获取路径（根目录为游戏可执行文件所在的目录）
		返回的路径未加file://前缀
	*/
	public static string buildLKPlatformResPathWithoutPrefix( string rawPath ){
		return string.Format( "{0}/../{1}", Application.dataPath, rawPath ) ;
	}

	public static byte[] getLKPlatformFileContent( string rawPath )
	{
		string fullpath = buildLKPlatformResPathWithoutPrefix( rawPath );
		DebugMsg.instance.appendMessage( string.Format( "load file: {0} .", fullpath ) );
		// This flag decides whether the content is decrypted below. The fallback also sets it, so
		// a file found only under its ".lk" name is decrypted too.
		bool hasLKExtension = fullpath.EndsWith(".lk");
		FileStream fs = null;
		try {
		
			fs = new FileStream(fullpath, FileMode.Open);
	
		}catch( FileNotFoundException ex ){
			if( !hasLKExtension ){
				DebugMsg.instance.appendMessage( string.Format( "{0} not found, append lk suffix." , fullpath ) );
				hasLKExtension = true;
				fullpath += ".lk";
				fs = new FileStream( fullpath, FileMode.Open) ;
			}
		}
		
		// The whole file is read into one array sized from the stream length.
		byte[] content = new byte[fs.Length];
		fs.Read(content, 0, (int) fs.Length);
		fs.Close();
		
		if( hasLKExtension )
			content = LKDefaultDecryptor.instance.decrypt(content);
		
		return content;

	}

	/*
		构建开放平台的路径
		所有的开放平台下的资源都是通过此函数构建的路径。
	*/
	public static string buildLKPlatformResPath( string rawPath ){
		return buildLKPlatformResPathWithoutPrefix( rawPath );
	}

	public static string inventoryDirPath(){
		return buildLKPlatformResPath( "inventory" );
	}
	
	public static string buildLKPlatformInventoryItemPath( uint inventoryItemID ){
		// For example, id 7 mapped to 3 gives "<dataPath>/../inventory/items/item3.png.lk"; an
		// unmapped id gives item0 instead.
		return buildLKPlatformInventoryItemPath( getInventoryItemFullName( inventoryItemID ) );
	}
	
	public static string buildLKPlatformInventoryItemPath( string iconName ){
		return string.Format("{0}/items/{1}", inventoryDirPath(), iconName ) ;
	}

	public static string getPath( string relativePath ){
		return string.Format( "{0}/../{1}", Application.dataPath, relativePath ) ;
	}

	public static string getInventoryItemFullName( uint clientItemId ){
		uint purelyItemId = 0 ;
		// An unknown id, or a map that was never filled, leaves purelyItemId at 0, giving
		// "item0.png.lk".
		m_clientItemTextureMap.TryGetValue( clientItemId, out purelyItemId )  ;
		return string.Format( "item{0}.png.lk", purelyItemId ) ;
	}

	public static string getImgFullName( string imgName ){
		return string.Format( "{0}.png.lk", imgName ) ;
	}

}

/*
	该类表示加载资源的类型。
	上层在调用加载接口时use it。
	比如：
		ImageLoader.instance.start(_path,new OnFinishWithParam( this.imgFinished ),0,_type = ResourceType.TEXTURE_2D);
*/
public class ResourceType {
	public const int TEXTURE_2D = 0 ;
	public const int MODEL_3D = 1 ;
	public const int TEXT_ASSET = 2 ;
}

public class SpriteAtlasManager{
	
	public const int ATLAS_COMMON = GameResourceDef.ID_Atlas_Common;
	public const int ATLAS_OPTIONS = GameResourceDef.ID_Atlas_Option;

	public enum PackPicName
	{
		LOTTERY = GameResourceDef.ID_Atlas_LotteryTicket_Wnd,
		LOTTERY_GUIDE = GameResourceDef.ID_Atlas_LotteryGuide,
		LOTTERY_OPEN_LOCK = GameResourceDef.ID_Atlas_LotteryGuideLockAni,
	}

	private Dictionary<int, SpriteAtlasConfigItem> m_configMap; // key is atlasId

	private SpriteAtlasManager(){
		m_configMap = new Dictionary<int, SpriteAtlasConfigItem> ();
	}
	
	private static readonly SpriteAtlasManager c_instance ;
	private static readonly byte[] c_staticLocker = new byte[0];
	static SpriteAtlasManager(){
		if(c_instance == null)
		{
			lock(c_staticLocker){
				if(c_instance == null){
					c_instance = new SpriteAtlasManager();
				}
			}
		}
	}
	
	public void initialize(XmlDocument spriteAtlasDoc){
		
		// Each "item" element needs integer "id" and "prefabID" attributes. If one is missing, the
		// indexer yields null and reading .Value throws.
		XmlNodeList xmlNodeList = spriteAtlasDoc.GetElementsByTagName("item");
		int len = xmlNodeList.Count;
		for (int x = 0; x < len; ++x){
			XmlNode node = xmlNodeList.Item(x);
			int atlasId = XmlConvert.ToInt32( node.Attributes["id"].Value ) ;
			int prefabId = XmlConvert.ToInt32( node.Attributes["prefabID"].Value ) ;
			// Add throws on a duplicate atlas id, which includes running initialize twice over the
			// same document, since the map is never cleared.
			m_configMap.Add( atlasId , new SpriteAtlasConfigItem(atlasId, prefabId));
		}

	}

	public int GetPrefabID(int atlasId){
		SpriteAtlasConfigItem config = null;
		if(m_configMap.TryGetValue(atlasId, out config)){
			return config.prefabId;
		}
		// -1 marks an atlas id that is not in the loaded config.
		return -1;
	}
	
	public UIAtlas getAtlas(int atlasId){
		SpriteAtlasConfigItem config = null;
		UIAtlas atlas = null;
		if(m_configMap.TryGetValue(atlasId, out config)) {
			GameObject go = PrefabManager.instance.getPrefab(config.prefabId);
			if( null != go ){
				atlas = go.GetComponent<UIAtlas>();
			}
		}
		// Returns null when the id is unknown, the prefab is not found, or the prefab has no
		// UIAtlas component.
		return atlas;
	}
	
	public static SpriteAtlasManager instance{
		get{return c_instance;}
	}
	
	private class SpriteAtlasConfigItem{
		public int atlasId;
		public int prefabId;
		public SpriteAtlasConfigItem(int atlasId, int prefabId){
			this.atlasId = atlasId;
			this.prefabId = prefabId;
		}
	}
}
