/// <summary>
/// 默认解密器
/// </summary>
public class LKDefaultDecryptor : IResourceDecryptor
{
    /// <summary>
    /// Created once by the static constructor and handed out through instance.
    /// </summary>
    private static readonly LKDefaultDecryptor c_instance;      // 静态成员变量
	private static readonly byte[] c_staticLocker = new byte[0];
	
	private LKDefaultDecryptor() {}
	
	static LKDefaultDecryptor() {
		if (null == c_instance) {
			lock (c_staticLocker) {
				if (null == c_instance) {
					c_instance = new LKDefaultDecryptor();
				}
			}
		}
	}
	
	public static LKDefaultDecryptor instance { get { return c_instance; } }
	
	/// <summary>
	/// The output buffer is the same length as the input, and DllWrapper.DoData writes into it; the
	/// new array is returned. A null input throws at rawBytes.Length.
	/// </summary>
	public byte[] decrypt(byte[] rawBytes) {
        byte[] buff = new byte[rawBytes.Length];
        DllWrapper.DoData(rawBytes, (uint)rawBytes.Length, buff);

        return buff;
	}
}
