/*
 * Shows a splash screen as a MonoBehaviour. The screen stays black until the splash materials
 * report loaded; then a yellow progress bar fills across the screen over the splash duration. The
 * listener passed to startSplash is told when loading ends and once more when time runs out. The
 * base loadSplashMaterials completes at once through the AssetBundle overload of onLoadEnd with
 * null arguments. Subclasses can override loading, duration, drawing and cleanup through the
 * virtual hooks.
 */
using UnityEngine;

using System;

public class SplashViewBase_mono : MonoBehaviour, IResourceLoadSubscriber
{
    protected Texture2D m_colorBlock;

    protected Rect m_screenRect;

    protected bool m_splashLoaded;

    /// <summary>
    /// m_splashDuration counts seconds since loading finished. m_splashDurationMax is taken once
    /// from getSplashDuration in Awake.
    /// </summary>
    protected float m_splashDuration;
    protected float m_splashDurationMax;

    private Texture2D m_progressTexture;

    private GUIStyle m_promptStyle;

    private Rect m_progressBarRect;

    protected StartupEntryBase_mono m_startupEntry;
	protected ISplashViewStateListener m_stateListener;

    /// <summary>
    /// Awake calls the virtual getSplashDuration, so an override's duration is fixed here and later
    /// changes are not picked up.
    /// </summary>
    protected virtual void Awake()
    {
        m_colorBlock = new Texture2D(1,1);
        m_colorBlock.SetPixel(1,1,Color.black);
        m_colorBlock.wrapMode = TextureWrapMode.Repeat;
        m_colorBlock.Apply();

        // Screen size is captured once, so the black backdrop does not follow later resolution
        // changes.
        m_screenRect = new Rect(0, 0, Screen.width, Screen.height);

        m_splashLoaded = false;

        m_splashDuration = 0;
        m_splashDurationMax = getSplashDuration();

        m_promptStyle = null;
    }
	
	protected virtual void Start()
    {}

    protected virtual void Update()
    {
        // Time accrues only after loading and only while below the maximum, so the timeout
        // callback fires once. For example, with 5 s at 0.1 s per frame it fires on the frame that
        // reaches 5.0, and increments stop after that.
        if(m_splashLoaded && m_splashDuration < m_splashDurationMax)
        {
            m_splashDuration += Time.deltaTime;
            if(m_splashDuration >= m_splashDurationMax)
            {
                m_stateListener.onsplashTimeout();
            }
        }
    }

    protected virtual void OnGUI()
    {
        if(m_splashLoaded)
        {
            drawSplashView();
        }
        else
        {
            GUI.DrawTexture(m_screenRect, m_colorBlock, ScaleMode.ScaleAndCrop, false);
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy(m_colorBlock);
        destroySplashMaterials();
    }

    /// <summary>
    /// The listener is stored before loading starts, because the base loader finishes synchronously
    /// and calls the listener straight away.
    /// </summary>
    public virtual void startSplash(ISplashViewStateListener stateLisener)
    {
        m_stateListener = stateLisener;
		Debug.Log ("startSplash");
        loadSplashMaterials();
    }

    /// <summary>
    /// Also true from the start when the duration is 0 or negative, since 0 &gt;= 0.
    /// </summary>
    public virtual bool splashTimeout
    {
        get
        {
            return m_splashDuration >= m_splashDurationMax;
        }
    }
	
	#region IResourceLoadSubscriber implementation
    public void onLoadStart (ResourceItem item)
    { }

		public void onLoadProgress (ResourceItem item, float progress)
		{ }

		public void onLoadError (ResourceItem item, string error)
		{ }

		public void onLoadEnd (ResourceItem item, byte[] fileBytes)
		{ }

		/// <summary>
		/// Notifies the listener first, then sets the flag that turns on both the Update timer and
		/// drawSplashView. Finally it runs the subclass hook that builds the progress texture.
		/// </summary>
		public void onLoadEnd (ResourceItem item, AssetBundle assetBundle)
		{
				m_stateListener.onsplashLoaded ();
				Debug.Log ("loadSplashMaterials onLoadEnd");
				m_splashLoaded = true;

				onsplashMaterialLoaded (item, assetBundle);
		}

		public void onLoadEnd (ResourceItem item, UnityEngine.Object obj)
		{ }
		#endregion
		#region drawSplashView
		protected virtual void loadSplashMaterials ()
		{
				// The cast picks the AssetBundle overload; a bare null would be ambiguous among
				// the three onLoadEnd overloads.
				onLoadEnd (null, (AssetBundle)null);
		}
		
		protected virtual void onsplashMaterialLoaded (ResourceItem item, AssetBundle assetBundle)
		{
				// The bar starts with zero width at x = 2% of the screen width and y = 85% of the
				// height, and its height equals that 2% margin. On a 1000x500 screen that is x=20,
				// y=425 and height 20.
				float progressBarMaxLength = Screen.width * 0.02f;
				float progressBarY = Screen.height * 0.85f;
				m_progressBarRect = new Rect (progressBarMaxLength, progressBarY, 0, progressBarMaxLength);

				m_progressTexture = new Texture2D (1, 1);
				m_progressTexture.SetPixel (1, 1, Color.yellow);
				m_progressTexture.wrapMode = TextureWrapMode.Repeat;
				m_progressTexture.Apply ();
		}
		
		protected virtual void drawSplashView ()
		{
				if (m_promptStyle == null) {
						m_promptStyle = new GUIStyle (GameKernalObjects.dynamicTextStyle);
						m_promptStyle.alignment = TextAnchor.MiddleCenter;
						m_promptStyle.normal.textColor = Color.yellow;
						m_promptStyle.fontStyle = FontStyle.Bold;
				}

				GUI.DrawTexture (m_screenRect, m_colorBlock, ScaleMode.ScaleAndCrop, false);

				// Width grows linearly to 96% of the screen width at timeout, so with the 2% left
				// margin the bar ends 2% from the right edge. On a 1000 px screen with a 5 s
				// duration and 2.5 s elapsed, the width is 480.
				m_progressBarRect.width = m_splashDuration * (Screen.width * 0.96f) / m_splashDurationMax;
				GUI.DrawTexture (m_progressBarRect, m_progressTexture);
		}
		
		/// <summary>
		/// Frees the texture built in onsplashMaterialLoaded. OnDestroy calls this after destroying
		/// the backdrop texture.
		/// </summary>
		protected virtual void destroySplashMaterials ()
		{
				Destroy (m_progressTexture);
		}
		
		/// <summary>
		/// Default splash length in seconds; subclasses override this to change it.
		/// </summary>
		protected virtual float getSplashDuration ()
		{
				return 5f;
		}
    #endregion
}
