// 当前下载的单个文件
public class ResourceItem
{
    /// <summary>
    /// Key of the resource manager's cache, so two items with the same id share one cached result.
    /// </summary>
    private int         m_id;
    private string      m_path;                 // 文件路径名(含文件名)
    private string      m_description;
    private long        m_unityVesion;          // Unity资源版本号
    /// <summary>
    /// When false, the loader reads the file from disk as raw bytes and delivers a byte[] through
    /// onLoadEnd.
    /// </summary>
    private bool        m_assetBundle = true;   // 是否转换过AssetBundle

    public ResourceItem(int resourceID, string resourcePath, string resourceDescription, long version = 1, bool assetBundle = true)
    {
        m_id            = resourceID;
        m_path          = resourcePath;
        m_description   = resourceDescription;
        m_unityVesion   = version;
        m_assetBundle   = assetBundle;
    }

	public int          id              { get { return m_id; } }            // 文件ID
	public string       path            { get { return m_path; } }          // 文件路径名
	public string       description     { get { return m_description; } }   // 文件描述(=文件名.)
    public long         unityVesion     { get { return m_unityVesion; } }   // Unity资源版本号
    public bool         assetBundle     { get { return m_assetBundle; } }   // 是否转换过AssetBundle
}
