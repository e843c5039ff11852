// Stands in for the lobby program: one direction of its shared-memory link with the game.

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// One direction of the link: a named mutex, a named auto-reset event and a named file mapping,
/// opened (or created) under the same names as the game opens them. The block is
/// [int32 count][int32 totalLen] then records [int32 size][size bytes], written and read exactly
/// as the game's SharedMemory.writeMsg and readMsg do.
/// </summary>
public class LobbyChannel
{
	[DllImport("kernel32", CharSet = CharSet.Ansi)]
	private static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttribute, uint flProtect,
		uint dwMaxSizeHigh, uint dwMaxSizeLow, string name);
	[DllImport("kernel32")]
	private static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject, uint dwDesiredAccess,
		uint dwFileOffsetHigh, uint dwFileOffsetLow, int dwNumberOfBytesToMap);
	[DllImport("kernel32")]
	private static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);
	[DllImport("kernel32")]
	private static extern bool CloseHandle(IntPtr handle);

	private const uint PAGE_READWRITE_SEC_COMMIT = 0x08000004u;
	private const uint FILE_MAP_ALL_ACCESS = 0x1Fu;

	private Mutex m_mutex;
	private EventWaitHandle m_event;
	private IntPtr m_mapping;
	private IntPtr m_view;
	private uint m_size;
	private bool m_firstWrite;
	private int m_dropped;
	private readonly object m_writeLock = new object();

	public LobbyChannel(string mutexName, string eventName, string mappingName, uint size)
	{
		m_mutex = new Mutex(false, mutexName);
		m_event = new EventWaitHandle(false, EventResetMode.AutoReset, eventName);
		m_mapping = CreateFileMapping(new IntPtr(-1), IntPtr.Zero, PAGE_READWRITE_SEC_COMMIT, 0, size, mappingName);
		if (m_mapping == IntPtr.Zero)
		{
			throw new InvalidOperationException("CreateFileMapping failed for " + mappingName);
		}
		m_view = MapViewOfFile(m_mapping, FILE_MAP_ALL_ACCESS, 0, 0, 0);
		if (m_view == IntPtr.Zero)
		{
			throw new InvalidOperationException("MapViewOfFile failed for " + mappingName);
		}
		m_size = size;
		m_firstWrite = true;
	}

	/// <summary>Records dropped because the block was full.</summary>
	public int dropped
	{
		get { return m_dropped; }
	}

	/// <summary>
	/// Appends one record and signals the reader. Like the game's writer, the first write resets
	/// the header, and a record that does not fit is dropped (returns false).
	/// </summary>
	public bool Write(byte[] record)
	{
		bool written = false;
		lock (m_writeLock)
		{
			m_mutex.WaitOne();
			try
			{
				int count = 0;
				int totalLen = 0;
				if (m_firstWrite)
				{
					Marshal.WriteInt32(m_view, 0, 0);
					Marshal.WriteInt32(m_view, 4, 0);
					m_firstWrite = false;
				}
				else
				{
					count = Marshal.ReadInt32(m_view, 0);
					totalLen = Marshal.ReadInt32(m_view, 4);
				}
				if (totalLen < 0 || 8L + totalLen + 4L + record.Length > m_size)
				{
					++m_dropped;
				}
				else
				{
					Marshal.WriteInt32(m_view, 8 + totalLen, record.Length);
					Marshal.Copy(record, 0, new IntPtr(m_view.ToInt64() + 8 + totalLen + 4), record.Length);
					Marshal.WriteInt32(m_view, 0, count + 1);
					Marshal.WriteInt32(m_view, 4, totalLen + 4 + record.Length);
					written = true;
				}
			}
			finally
			{
				m_mutex.ReleaseMutex();
			}
		}
		m_event.Set();
		return written;
	}

	/// <summary>
	/// Waits up to timeoutMs for the writer's signal; then takes every record in the block and
	/// empties it, as the game's reader does. Returns null when no signal came.
	/// </summary>
	public List<byte[]> Read(int timeoutMs)
	{
		if (!m_event.WaitOne(timeoutMs))
		{
			return null;
		}
		List<byte[]> records = new List<byte[]>();
		m_mutex.WaitOne();
		try
		{
			int count = Marshal.ReadInt32(m_view, 0);
			int totalLen = Marshal.ReadInt32(m_view, 4);
			long dataEnd = 8L + totalLen;
			if (count < 0 || totalLen < 0 || dataEnd > m_size)
			{
				count = 0;
			}
			int pos = 8;
			for (int i = 0; i < count; ++i)
			{
				if (pos + 4L > dataEnd)
				{
					break;
				}
				int size = Marshal.ReadInt32(m_view, pos);
				pos += 4;
				if (size < 0 || pos + (long)size > dataEnd)
				{
					break;
				}
				byte[] record = new byte[size];
				Marshal.Copy(new IntPtr(m_view.ToInt64() + pos), record, 0, size);
				records.Add(record);
				pos += size;
			}
			Marshal.WriteInt32(m_view, 0, 0);
			Marshal.WriteInt32(m_view, 4, 0);
		}
		finally
		{
			m_mutex.ReleaseMutex();
		}
		return records;
	}

	public void Close()
	{
		if (m_view != IntPtr.Zero)
		{
			UnmapViewOfFile(m_view);
			m_view = IntPtr.Zero;
		}
		if (m_mapping != IntPtr.Zero)
		{
			CloseHandle(m_mapping);
			m_mapping = IntPtr.Zero;
		}
		m_event.Close();
		m_mutex.Close();
	}
}
