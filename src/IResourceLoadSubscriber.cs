/*
 * Callbacks a loader invokes for one resource: start, progress, error, and completion as raw
 * bytes, an engine Object or an AssetBundle.
 */
using UnityEngine;

public interface IResourceLoadSubscriber
{
	void onLoadStart(ResourceItem item);
	
	void onLoadProgress(ResourceItem item, float progress);
	
	void onLoadError(ResourceItem item, string error);
	
	void onLoadEnd(ResourceItem item, byte[] fileBytes);
        
    void onLoadEnd(ResourceItem item, Object obj);

    void onLoadEnd(ResourceItem item, AssetBundle asset);
}
