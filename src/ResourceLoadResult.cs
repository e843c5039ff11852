/// <summary>
/// Load结果
/// </summary>
public class ResourceLoadResult
{
	public ResourceItem resourceItem;
	/// <summary>
	/// Holds an AssetBundle, an engine Object or a byte[], depending on how the item was loaded.
	/// </summary>
	public object resourceData;
	
	public ResourceLoadResult(ResourceItem item, object data)
	{
		resourceItem = item;
		resourceData = data;
	}
}
