/*
 * Combines a named file mapping, a mutex and an auto-reset event into a one-way message channel.
 * init creates the three objects and maps a view. writeMsg appends a length-prefixed package under
 * the mutex and sets the event. readMsg waits for the event, hands each package to the
 * ISharedMemoryReadCaller and empties the buffer. The mapping holds a package count at offset 0,
 * the total byte length of the package area at offset 4, and the packages from offset 8, each a
 * 4-byte length followed by its bytes.
 */
using System.Runtime.InteropServices ;

using System.Threading;

public class SharedMemory
{
    private Mutex				_mutex;
    private EventWaitHandle		_msgEvent;		
			
    private System.IntPtr       _fileMappingHandle;
    private System.IntPtr       _memHandle;
    private uint                _memSize;

    /// <summary>
    /// Makes the first write reset both header fields, so earlier contents of the mapping are
    /// discarded; clear sets it back to true.
    /// </summary>
    private bool                _firstTimeWrite;

    private ISharedMemoryReadCaller _readCaller;

    public SharedMemory()
    {
        _mutex              = null;
        _msgEvent              = null;
        _fileMappingHandle  = System.IntPtr.Zero;
        _memHandle          = System.IntPtr.Zero;
        _memSize            = 0;
        _firstTimeWrite     = true;
        _readCaller         = null;
    }

    /// <summary>
    /// Any previous handles are released first. Each failure returns its own code, and objects
    /// created before the failure stay open until the next clear or init.
    /// </summary>
    public SharedMemoryCreateRet init(string mutexName, string msgEventName, string fileMappingName, uint memorySize)
    {
        clear();

        try
        {
            _mutex = new Mutex(false, mutexName);
        }
        catch (System.Exception)
        {
            _mutex = null;
            return SharedMemoryCreateRet.SharedMemoryCreateRet_mutexCreateError;
        }
		
        try
        {
            _msgEvent = new EventWaitHandle(false, EventResetMode.AutoReset, msgEventName);
        }
        catch (System.Exception)
        {
            _msgEvent = null;
            return SharedMemoryCreateRet.SharedMemoryCreateRet_eventCreateError;
        }

		
        // Maps memorySize bytes under fileMappingName so that another process opening the same
        // name sees the same memory.
        _fileMappingHandle = DllWrapper.CreateFileMapping(
                    new System.IntPtr(-1), 
                    System.IntPtr.Zero, 
					0x08000004u,
                    (uint)0, memorySize, fileMappingName);
        if ( _fileMappingHandle == System.IntPtr.Zero )
        {
            return SharedMemoryCreateRet.SharedMemoryCreateRet_fileMappingError;
        }

        // _memSize is the bound that every later read and write of the view is checked against.
        _memHandle = DllWrapper.MapViewOfFile(_fileMappingHandle, 0x1Fu, 0, 0, 0);
        _memSize = memorySize;

        return SharedMemoryCreateRet.SharedMemoryCreateRet_succ;
    }

    /// <summary>
    /// Each handle is released only if set, and then reset, so a second clear in a row does nothing
    /// more; the read caller is dropped too.
    /// </summary>
    public void clear()
    {
        if (_mutex != null)
        {
            _mutex.Close();
            _mutex = null;
        }
        if (_msgEvent != null)
        {
            _msgEvent.Close();
            _msgEvent = null;
        }
        if (_memHandle != System.IntPtr.Zero)
        {
            DllWrapper.UnmapViewOfFile( _memHandle );
            _memHandle = System.IntPtr.Zero;
        }
        _memSize = 0;
        if (_fileMappingHandle != System.IntPtr.Zero)
        {
            DllWrapper.CloseHandle( _fileMappingHandle );
            _fileMappingHandle = System.IntPtr.Zero;
        }
        _readCaller         = null;
        _firstTimeWrite     = true;
    }


    public void setReadCaller(ISharedMemoryReadCaller caller)
    {
        _readCaller = caller;
    }

    public void writeMsg(byte[] buffer, int size)
    {
        _mutex.WaitOne();

        // With no view mapped, the message is dropped and the event is not set.
        if (_memHandle == System.IntPtr.Zero)
        {
            _mutex.ReleaseMutex();
            return;
        }


        int pkgCount    = 0;
        int totalLen    = 0;
        int pos         = 0;

        if (_firstTimeWrite)
        {
            System.Runtime.InteropServices.Marshal.WriteInt32(_memHandle, pkgCount);
            pos = 4;
            System.Runtime.InteropServices.Marshal.WriteInt32(DllWrapper.IntPtrOffset(_memHandle, pos), totalLen);

            _firstTimeWrite = false;
        }
        else
        {
            pkgCount = System.Runtime.InteropServices.Marshal.ReadInt32(_memHandle);

            pos = 4;
            totalLen = System.Runtime.InteropServices.Marshal.ReadInt32(DllWrapper.IntPtrOffset(_memHandle, pos));
        }

        // A package needs 4 length bytes plus its data after the 8-byte header and the existing
        // data; if that would pass _memSize the message is dropped. With 64 bytes of memory and 40
        // already used, 12 bytes fit (8+40+4+12=64) but 13 do not. The long arithmetic keeps the
        // sum from overflowing.
        if (totalLen < 0 || size < 0 || 8L + totalLen + 4L + size > _memSize)
        {
            _mutex.ReleaseMutex();
            return;
        }

        // From empty, a 10-byte package writes its length at 8 and its data at 12 to 21, making
        // the count 1 and the total length 14; a following 6-byte package goes at 22 and 26,
        // making the count 2 and the length 24.
        pos = 8 + totalLen;
        System.Runtime.InteropServices.Marshal.WriteInt32(DllWrapper.IntPtrOffset(_memHandle, pos), size);

        pos = 8 + totalLen + 4;
        System.Runtime.InteropServices.Marshal.Copy(buffer, 0, DllWrapper.IntPtrOffset(_memHandle, pos), size);

        pkgCount = pkgCount + 1;
        System.Runtime.InteropServices.Marshal.WriteInt32(_memHandle, pkgCount);

        totalLen = totalLen + size + 4;
        pos = 4;
        System.Runtime.InteropServices.Marshal.WriteInt32(DllWrapper.IntPtrOffset(_memHandle, pos), totalLen);

        // The event is set after the mutex is released, so the woken reader can take the mutex.
        // Several writes before a read leave a single signal, and their packages accumulate in the
        // buffer.
        _mutex.ReleaseMutex();

        // notify another thread/process to read memory
        _msgEvent.Set();
    }

    /// <summary>
    /// Blocks until the event is set, then reads under the mutex, so no write can come between
    /// delivery and reset; onMemoryRead runs while the mutex is held.
    /// </summary>
    public void readMsg()
    {
        _msgEvent.WaitOne();
        _mutex.WaitOne();

        int pkgCount = 0;
        int totalLen = 0;
        int pos = 4;

        pkgCount = System.Runtime.InteropServices.Marshal.ReadInt32( _memHandle );

        totalLen = System.Runtime.InteropServices.Marshal.ReadInt32(DllWrapper.IntPtrOffset(_memHandle, pos));

        pos += 4;

        long dataEnd = 8L + totalLen;
        // A header that is negative or points past the mapping delivers nothing, but the buffer is
        // still reset below.
        if (pkgCount < 0 || totalLen < 0 || dataEnd > _memSize)
        {
            pkgCount = 0;
        }

        if (_readCaller != null)
        {
            for (int i = 0; i < pkgCount; ++i)
            {
                // Each package is bounds-checked against the recorded data end, and a damaged
                // length stops delivery of the rest.
                if ((long)pos + 4 > dataEnd)
                    break;
                int blockSize = System.Runtime.InteropServices.Marshal.ReadInt32(DllWrapper.IntPtrOffset(_memHandle, pos));
                pos += 4;
                if (blockSize < 0 || (long)pos + blockSize > dataEnd)
                    break;

                byte[] blockArr = new byte[blockSize];
                System.Runtime.InteropServices.Marshal.Copy(DllWrapper.IntPtrOffset(_memHandle, pos), blockArr, 0, blockSize);
                _readCaller.onMemoryRead(blockArr, blockSize);
                pos += blockSize;
            }
        }


        // clear memory
        pkgCount = 0;
        // Both header fields are zeroed, so any package not delivered is discarded, which means
        // all of them when no read caller is set.
        System.Runtime.InteropServices.Marshal.WriteInt32(_memHandle, pkgCount);

        pos = 4;
        totalLen = 0;
        System.Runtime.InteropServices.Marshal.WriteInt32(DllWrapper.IntPtrOffset(_memHandle, pos), totalLen);
        _mutex.ReleaseMutex();
    }
}
