/*
 * Builds an outgoing package in memory. The constructor writes the main and sub command as
 * little-endian 16-bit values. After that, the write overloads and the exposed BinaryWriter append
 * the payload, and the sender takes the bytes from memStream.
 */
using System.IO;

public class IPCPackageWritter
{
    private BinaryWriter m_writer;

    private MemoryStream m_mmstream;

    private ushort m_ipcMainCmd;
    private ushort m_ipcSubCmd;

    public IPCPackageWritter(ushort ipcMainCmd, ushort ipcSubCmd)
    {
        m_ipcMainCmd = ipcMainCmd;
        m_ipcSubCmd = ipcSubCmd;

        m_mmstream = new MemoryStream();
        m_writer = new BinaryWriter(m_mmstream, MemoryUtil.gb2312encoding);

        m_writer.Write(m_ipcMainCmd);
        m_writer.Write(m_ipcSubCmd);
    }

    /// <summary>
    /// Splits one 32-bit command: the high half becomes the main command and the low half the sub
    /// command, so 0x00030005 gives main 3, sub 5.
    /// </summary>
    public IPCPackageWritter(uint ipcCommand) : this((ushort)(ipcCommand >> 16), (ushort)ipcCommand)
    {
    }

    public void Close()
    {
        m_mmstream.Close();
        m_writer.Close();
    }

    public void write(uint param)
    {
        m_writer.Write(param);
    }

    public void write(int param)
    {
        m_writer.Write(param);
    }

    public void write(byte param)
    {
        m_writer.Write(param);
    }

    public BinaryWriter writer
    {
        get { return m_writer; }
    }

    /// <summary>
    /// Includes the 4 header bytes, so after a single write(int) this is 8.
    /// </summary>
    public int bufferSize
    {
        get { return (int)m_mmstream.Length; }
    }

    public MemoryStream memStream
    {
        get { return m_mmstream; }
    }
}
