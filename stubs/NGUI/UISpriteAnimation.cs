// Part of the NGUI replacement (stubs/NGUI): frame animation of the UISprite on the same object.
// The frames are the sprites the atlas lists, by name; a placeholder atlas lists none, so the
// animation has the one frame it started on and a pass lasts one frame time. At the end of each
// pass onFinishedPlayOne is called (this code base's addition); a looping animation then restarts
// at startIndex (also added here), otherwise it stops and isPlaying turns false.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public delegate void OnFinishedPlayOne();

	public OnFinishedPlayOne onFinishedPlayOne;
	public int startIndex;

	int mFPS = 30;
	bool mLoop = true;
	bool mActive = true;
	int mIndex;
	float mDelta;
	UISprite mSprite;
	List<string> mFrames;

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	public bool isPlaying { get { return mActive; } }

	void Update()
	{
		if (!mActive || mFPS <= 0) return;
		if (mFrames == null && !BuildFrames()) return;
		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= mFrames.Count)
			{
				mActive = mLoop;
				if (onFinishedPlayOne != null) onFinishedPlayOne();
				if (!mActive) return;
				mIndex = (startIndex >= 0 && startIndex < mFrames.Count) ? startIndex : 0;
			}
			mSprite.spriteName = mFrames[mIndex];
		}
	}

	bool BuildFrames()
	{
		mSprite = GetComponent<UISprite>();
		if (mSprite == null) return false;
		mFrames = new List<string>();
		if (mSprite.atlas != null)
			foreach (UIAtlas.Sprite s in mSprite.atlas.spriteList) mFrames.Add(s.name);
		mFrames.Sort(System.StringComparer.Ordinal);
		if (mFrames.Count == 0) mFrames.Add(mSprite.spriteName);
		mIndex = System.Math.Max(0, mFrames.IndexOf(mSprite.spriteName));
		return true;
	}
}
