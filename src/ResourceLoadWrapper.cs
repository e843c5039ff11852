/// <summary>
/// Load包装
/// </summary>
public class ResourceLoadWrapper
{
	public ResourceItem					resourceItem;
	/// <summary>
	/// Receives this item's callbacks. The wrapper stays at the queue head until its load step
	/// finishes.
	/// </summary>
	public IResourceLoadSubscriber		loadSubscriber;
	
	public ResourceLoadWrapper(ResourceItem item, IResourceLoadSubscriber subscriber)
	{
		resourceItem = item;
		loadSubscriber = subscriber;
	}
}
