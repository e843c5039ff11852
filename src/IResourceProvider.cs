/*
 * Loads a resource item and reports to the given subscriber.
 */
using UnityEngine;

public interface IResourceProvider
{
    void load(ResourceItem item, IResourceLoadSubscriber subscriber);
}
