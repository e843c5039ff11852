using System;

public interface IResourceLoadSubscriber
{
    void onLoadStart(ResourceItem item);

    void onLoadProgress(ResourceItem item, float progress);

    void onLoadError(ResourceItem item, string error);

    /// <summary>
    /// Three onLoadEnd overloads cover bundle, raw bytes and object results.
    /// </summary>
    void onLoadEnd(ResourceItem item, UnityEngine.AssetBundle bundle);

    void onLoadEnd(ResourceItem item, byte[] fileRawBytes);

	void onLoadEnd(ResourceItem item, UnityEngine.Object obj);
}
