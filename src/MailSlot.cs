/// <summary>
/// Result codes for shared memory creation, plus the Win32 page protection and file mapping access
/// flag values.
/// </summary>
public enum SharedMemoryCreateRet
{
    SharedMemoryCreateRet_succ = 0,
    SharedMemoryCreateRet_mutexCreateError,
    SharedMemoryCreateRet_eventCreateError,
    SharedMemoryCreateRet_fileMappingError,
};

public enum MapProtection
{
    PageNone = 0,
    PageReadOnly = 0x02,
    PageReadWrite = 0x04,
    PageWriteCopy = 0x08,
    SecImage = 0x1000000,
    SecReserve = 0x4000000,
    SecCommit = 0x8000000,    
    SecNoCache = 0x10000000,
};

public enum MapAccess
{
    FileMapCopy = 0x0001,
    FileMapWrite = 0x0002,
    FileMapRead = 0x0004,
    /// <summary>
    /// 0x1f holds the copy, write and read bits, 0x7, plus two more.
    /// </summary>
    FileMapAllAccess = 0x001f,
};
