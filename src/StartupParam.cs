/*
 * Carries the startup choices that StartupEntryBase_mono reads: the component types to add and the
 * names of the config XML files. The defaults point at the base classes. The set of names depends
 * on Com.USE_PACK: bare asset names looked up in the asset bundle when packing, otherwise file
 * paths under Assets/RawAssets/Config.
 */
using System;
using UnityEngine;

public class StartupParam
{
	/// <summary>
	/// Every Type here except gameConnectionType is passed to AddComponent, so each must be a
	/// Component type. gameConnectionType is instantiated with Activator instead.
	/// </summary>
	public Type resourceMgrType;
	public Type debugWindowType;
	public Type splashViewType;
	public Type gameConnectionType;
	public Type guiMgrType;

	public string gameConfigPath;
	public string gameResourceXMLName;
	public string textureConfigXmlName;
	public string materialConfigXmlName;
	public string prefabConfigXmlName;
	public string styledObjectConfigXmlName;
	public string particleConfigXmlName;
	public string i18nResourceXmlName;
	public string spriteAtlasXmlName;
	public string guiTopElmentsXmlName;
	public string audioConfigXmlName;
	public string clientItemCfgXmlName;
	public string syntheSmelterXmlName;

	public StartupParam()
	{
		resourceMgrType = typeof(ResourceManagerImpl);
		debugWindowType = typeof(DebugWindow_mono);
		splashViewType = typeof(SplashViewBase_mono);
		gameConnectionType = typeof(GameConnectionBase);
		guiMgrType = typeof(GUIManagerBase_mono);
		
		// The same path is used in both modes and is handed to GameEssentialResLoader.startLoad.
		gameConfigPath = "/Config/gameConfig.bin";
		if(Com.USE_PACK)
		{
			//resource loading xml (xml includes all editor-configed resources, not including resources outside the editor)
			gameResourceXMLName = "resources";
			
			textureConfigXmlName = "textureConfig";
			materialConfigXmlName = "materialConfig";
			prefabConfigXmlName = "prefabConfig";
			styledObjectConfigXmlName = "objectStyleConfig";
			i18nResourceXmlName = "i18nAppStrings";
			particleConfigXmlName = "particleConfig";
			spriteAtlasXmlName = "spriteAtlas";
			guiTopElmentsXmlName = "guiTopElements";
			audioConfigXmlName = "audioConfig";
			// For each name that configFileLoaded reads, the asset inside the bundle must carry
			// exactly this name.
			clientItemCfgXmlName = "ClientItems";
			syntheSmelterXmlName = "syntheSmelterItems";
		}
		else
		{
			gameResourceXMLName = "Assets/RawAssets/Config/resources.bytes";
			
			textureConfigXmlName = "Assets/RawAssets/Config/textureConfig.bytes";
			materialConfigXmlName = "Assets/RawAssets/Config/materialConfig.bytes";
			prefabConfigXmlName = "Assets/RawAssets/Config/prefabConfig.bytes";
			// Like its neighbours, this path has the Assets/RawAssets/Config prefix.
			styledObjectConfigXmlName = "Assets/RawAssets/Config/objectStyleConfig.bytes";
			i18nResourceXmlName = "Assets/RawAssets/Config/i18nAppStrings.bytes";
			particleConfigXmlName = "Assets/RawAssets/Config/particleConfig.bytes";
			spriteAtlasXmlName = "Assets/RawAssets/Config/spriteAtlas.bytes";
			guiTopElmentsXmlName = "Assets/RawAssets/Config/guiTopElements.bytes";
			audioConfigXmlName = "Assets/RawAssets/Config/audioConfig.bytes";
			clientItemCfgXmlName = "Assets/RawAssets/Config/ClientItems.bytes";
			syntheSmelterXmlName = "Assets/RawAssets/Config/syntheSmelterItems.bytes";
		}
	}
}
