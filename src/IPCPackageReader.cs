/*
 * Parses one received package. The constructor reads the 16-bit main and sub command from the
 * start of the byte array in BinaryReader's little-endian order. The reader is then left at the
 * payload, which processors read using MemoryUtil.gb2312encoding for strings.
 */
using System.IO;

public class IPCPackageReader
{
    private BinaryReader m_reader;

    private MemoryStream m_mmstream;

    private ushort m_ipcMainCmd;
    private ushort m_ipcSubCmd;

    private int m_dataSize;

    public IPCPackageReader(byte[] blockArr, int blocksize)
    {
        m_mmstream = new MemoryStream(blockArr);
        m_reader = new BinaryReader(m_mmstream, MemoryUtil.gb2312encoding);

        //blocksize已经是一个命令包的长度，根据协议，一个命令包起始为八个字节，正好是两个主子命令以及四个flags
        m_dataSize = blocksize - (2 + 2);

        m_ipcMainCmd = m_reader.ReadUInt16();
        m_ipcSubCmd = m_reader.ReadUInt16();
    }

    /// <summary>
    /// Closes both stream and reader; GameConnectionBase.onRemoteData calls this right after
    /// dispatch, so processors must finish reading before they return.
    /// </summary>
    public void Close()
    {
        m_mmstream.Close();
        m_reader.Close();
    }

    public BinaryReader reader
    {
        get { return m_reader; }
    }

    public int dataSize
    {
        get { return m_dataSize; }
    }

    /// <summary>
    /// Four bytes less than dataSize: for blocksize 20, dataSize is 16 and this is 12.
    /// </summary>
    public int mdmDataSize
    {
        get { return m_dataSize - 4; }
    }

    public ushort ipcMainCmd
    {
        get { return m_ipcMainCmd; }
    }

    public ushort ipcSubCmd
    {
        get { return m_ipcSubCmd; }
    }
}
