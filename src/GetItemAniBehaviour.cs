/*
 * Plays a one-at-a-time item-acquired animation with its title, star and icon children. A Play
 * call made while an animation is showing is wrapped in an ItemToPlay command and queued;
 * AniPlayEnd returns to Idle and replays the next queued request, or hides the object when none
 * remain. The icon texture comes from a per-path cache, or is requested from the resource manager
 * and applied in the AssetBundle onLoadEnd callback if it still matches the item on screen. Awake
 * must run before Play, because it finds the children and creates the queue and cache.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class GetItemAniBehaviour : GameBehaviour, IResourceLoadSubscriber
{

	private GameObject m_title;
	private GameObject m_starRight;
	private GameObject m_starLeft;
	private GameObject m_itemIcon;
	private RequestQueue m_requestQueue;
	/// <summary>
	/// Only Idle accepts a new animation; Showing defers further Play calls to the queue.
	/// </summary>
	private State m_state;
	/// <summary>
	/// Cache of loaded icon textures keyed by texture path, so a repeated item shows without
	/// another load.
	/// </summary>
	private Dictionary<string,Texture> m_itemTextures;
	private DropItem m_currentDropItem;

	public void Play(DropItem dropItem)
	{
		if(m_state == State.Idle)
		{
			m_state = State.Showing;
			// Hides every child and clears the current item before replaying, so nothing from the
			// previous drop stays visible.
			_Reset();
			gameObject.animation.Stop();
			gameObject.animation.Play();
			// A null drop item still plays the animation, but with no icon.
			if(dropItem != null)
			{
				_LoadItemIcon(dropItem);
			}

		}else if(m_state == State.Showing)
		{
			// The queued command calls Play again later, once AniPlayEnd has set the state back to
			// Idle.
			m_requestQueue.addRequest(new ItemToPlay(this,dropItem));
		}
	}


	protected override void Awake()
	{
        base.Awake();
        m_title = transform.Find("title").gameObject;
		m_starRight = transform.Find("start01").gameObject;
		m_starLeft = transform.Find("start02").gameObject;
        m_itemIcon = transform.Find("itemIcon").gameObject;
		m_requestQueue = new RequestQueue();
		m_state = State.Idle;
		m_itemTextures = new Dictionary<string,Texture>();
		m_currentDropItem = null;
		_Reset();
	}

	private void _Reset()
	{
		m_title.SetActive(false);
		m_starRight.SetActive(false);
		m_starLeft.SetActive(false);
		m_itemIcon.SetActive(false);
		m_itemIcon.renderer.material.mainTexture= null;
		m_currentDropItem = null;
	}

	private void _LoadItemIcon(DropItem dropItem)
	{
        m_currentDropItem = dropItem;
        Texture texture;
        // A cache miss leaves texture null, so the icon is requested from the resource manager and
        // shown later in onLoadEnd.
        m_itemTextures.TryGetValue(dropItem.itemGetTexturePath,out texture);
        if(texture == null)
        {
            m_resourceMgr.load(new ResourceItem(dropItem.itemGetTextureId, dropItem.itemGetTexturePath, string.Empty, DateTime.Now.ToFileTime(), true), this);
        }
        else
        {
            m_itemIcon.SetActive(true);
            m_itemIcon.renderer.material.mainTexture= texture;
        }
	}

	public void onLoadStart(ResourceItem item)
    {
       
    }
    public void onLoadProgress(ResourceItem item, float progress)
    {
        
    }
    public void onLoadError(ResourceItem item, string error)
    {
        
    }
    public void onLoadEnd(ResourceItem item, byte[] fileBytes)
    {
      
    }

    public void onLoadEnd(ResourceItem item, AssetBundle assetBundle)
    {
		Texture texture = assetBundle.mainAsset as Texture;
		if(texture == null)
		{
			return;
		}
        // The id check drops a late load for an earlier item, so it cannot overwrite the icon of
        // the item now showing; after _Reset clears the current item, nothing is applied.
        if(m_state == State.Showing && m_currentDropItem != null && item.id == m_currentDropItem.itemGetTextureId)
        {
            m_itemIcon.SetActive(true);
            m_itemIcon.renderer.material.mainTexture= texture;
        }

        // The first texture loaded for a path is kept; later duplicates are ignored.
        if(!m_itemTextures.ContainsKey(item.path))
        {
            m_itemTextures.Add(item.path,texture);
        }
    }

    public void onLoadEnd(ResourceItem item, UnityEngine.Object obj)
    {
       
    }

	private void ShowTitle()
	{
		m_title.SetActive(true);
	}

	private void ShowStar()
	{
		m_starLeft.SetActive(true);
		m_starRight.gameObject.SetActive(true);
	}

	private void AniPlayEnd()
	{
		// The state must become Idle before the next request runs, or its Play call would be
		// queued again instead of playing.
		m_state = State.Idle;
		if(m_requestQueue.requestCount() > 0)
		{
			m_requestQueue.doNextRequest();
		}else
		{
			gameObject.SetActive(false);
		}
	}

	private class ItemToPlay: IRequestCommand
	{
		private GetItemAniBehaviour m_animation;
		private DropItem m_dropItem;
		public ItemToPlay(GetItemAniBehaviour animation,DropItem dropItem)
		{
			m_animation = animation;
			m_dropItem = dropItem;
		}
		public void exec()
		{
			m_animation.Play(m_dropItem);
		}
	}


	private enum State
	{
		Idle = 0,
		Showing = 1
	}

}
