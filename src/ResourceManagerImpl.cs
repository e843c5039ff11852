/*
 * Builds the path of a pusher prefab whose file name carries the current cell score. It then loads
 * the prefab either from a bundle under streaming assets or as a raw asset under Assets.
 */
using UnityEngine;


public class ResourceManagerImpl : ResourceManagerBase
{
    /// <summary>
    /// Holds only the latest result; each call loads again rather than reusing it.
    /// </summary>
    private GameObject  m_pullarPrefab = null;

    public ResourceManagerImpl() {

    }

    public GameObject   GetPullarByCelScoreFromFile() {
        string path = getPullarResPath();
        if(Com.USE_PACK) {
            // Packed mode loads the bundle synchronously on every call; raw mode loads the
            // prefab asset itself.
            AssetBundle bundle = AssetBundle.CreateFromFile(path);
            m_pullarPrefab = (GameObject)bundle.mainAsset;
            // Unload(false) frees the bundle but keeps the prefab already taken from it.
            bundle.Unload(false);
        } else {
            m_pullarPrefab = (GameObject)Resources.LoadAssetAtPath(path, typeof(GameObject));
        }

        return m_pullarPrefab;
    }

    private string  getPullarResPath() {
        string path = string.Empty;
        if (Com.USE_PACK) {
            path = Application.streamingAssetsPath +  "/Prefab/Pusher/pfPullpar";
        } else {
            path = "Assets/RawAssets/Prefab/Pusher/pfPullpar";
        }

        // A cell score of 10000, or standalone mode, keeps the base name; cellScore 500 in packed
        // mode gives pfPullpar500.bundle.
        if (GameStatics.instance.cellScore != 10000 && !Com.isStandaloneEnabled)   
            path += GameStatics.instance.cellScore.ToString();

        if(Com.USE_PACK)
            path += ".bundle";
        else
            path += ".prefab";
        
        return path;
    }
    
}
