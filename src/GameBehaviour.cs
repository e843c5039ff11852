/*
 * Base for game components: Awake caches shared singletons and this object's Transform in
 * protected fields, so subclasses must call base.Awake() before using them. getResString wraps
 * localized string lookup.
 */
using UnityEngine;

public class GameBehaviour : MonoBehaviour
{

    #region datamember

    protected GameStatics m_gameStatistic;
    protected I18NReposite m_i18nReposite;
    protected IRemoteConnection m_remoteConnection;

    protected GUIManagerBase_mono m_guiManager;

    protected SpriteAtlasManager m_atlasManager;

    protected ResourceManagerBase m_resourceMgr;

    protected Transform m_transform;

    #endregion

    protected virtual void Awake()
    {
        m_gameStatistic = GameStatics.instance;
        m_i18nReposite = I18NReposite.instance;
        m_remoteConnection = GameKernalObjects.remoteConnection;
        m_guiManager = GameKernalObjects.guiManager;
        m_atlasManager = SpriteAtlasManager.instance;
        m_transform = this.gameObject.transform;
        m_resourceMgr = GameKernalObjects.resourceManager;
    }

    #region alert basic

    /**
	 * Shortcut for I18NReposite.getResString
	 */

    public string getResString(uint stringKey)
    {
        return m_i18nReposite.getResString(stringKey);
    }

    /**
	 * Shortcut for getResString(uint) with string.Format arguments.
	 */

    public string getResString(uint stringkey, params object[] args)
    {
        // Looks up the localized pattern, then fills its {0}, {1} and later placeholders from
        // args; string.Format throws if a placeholder has no matching argument.
        return string.Format(getResString(stringkey), args);
    }

    #endregion
}
