using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 内存操作的工具类
/// </summary>
public class MemoryUtil
{
    /// <summary>
    /// All string I/O goes through the GBK encoding; this depends on the runtime supplying that
    /// code page.
    /// </summary>
    public static Encoding gb2312encoding = Encoding.GetEncoding("GBK");


    /// <summary>
    /// 读取字符串
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string readString(BinaryReader reader, int count)
    {
        // This decodes every byte read, then drops the trailing '\0' characters left by the zero
        // padding that writeString adds.
        byte[] bytesToRead = reader.ReadBytes(count);
        return gb2312encoding.GetString(bytesToRead).TrimEnd('\0');
    }

    /// <summary>
    /// 写入字符串
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="srcString"></param>
    /// <param name="maxCount">最大的字符长度</param>
    public static void writeString(BinaryWriter writer, string srcString, int maxCount)
    {
        // The limit counts encoded bytes, not characters, so a double-byte character can be cut in
        // half.
        byte[] srcStrBytes = gb2312encoding.GetBytes(srcString);
        writer.Write(srcStrBytes, 0, maxCount > srcStrBytes.Length ? srcStrBytes.Length : maxCount);
        // Pads with zero bytes up to maxCount, so the field always takes exactly maxCount bytes.
        for (int i = srcStrBytes.Length; i < maxCount; ++i)
        {
            writer.Write((byte) 0);
        }
    }
}
