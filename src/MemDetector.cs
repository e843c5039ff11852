using System;
using System.Threading;
using UnityEngine;

#if !UNITY_EDITOR
#endif

#if UNITY_EDITOR
using Debug = UnityEngine.Debug;
#endif

public class MemDetector
{
    private bool _mainThreadAlive;

    private Thread _memDetectThread;

    private SharedMemory _sharedMemory;

    public MemDetector()
    {
        _mainThreadAlive = true;
        _memDetectThread = null;
        _sharedMemory = null;
    }

    public void clear()
    {
        _mainThreadAlive = false;

        if (_memDetectThread.ThreadState == ThreadState.WaitSleepJoin)
        {
            Debug.Log("MemDetector.clear(): Interrupt Mem-detecting thread by Interrupt() call");
            _memDetectThread.Interrupt();
        }

        Debug.Log("MemDetector.clear(): waiting Mem-detecting thread exit");
        _memDetectThread.Join();
        Debug.Log("MemDetector.clear(): Mem-detecting thread exit, all cleared.");

        _memDetectThread = null;
  
        // clear shared memory path
        _sharedMemory.clear();
        _sharedMemory = null;
    }

	public bool startMemDetecting(string mutexName, string msgEventName, string fileMappingName, 
		uint fileMappingSize, ISharedMemoryReadCaller readCaller)
    {
        Debug.Log( "startMemDetecting" );
        _sharedMemory = new SharedMemory();

		SharedMemoryCreateRet initRet = _sharedMemory.init(mutexName, msgEventName, fileMappingName, fileMappingSize);

        if (initRet != SharedMemoryCreateRet.SharedMemoryCreateRet_succ)
        {
            Debug.Log(string.Format("MemDetector.startMemDetecting(): Error Creating Shared-Memory. SharedMemory.init() Return:{0}", (int)initRet));
            return false;
        }
        _sharedMemory.setReadCaller(readCaller);

        ThreadStart ts = new ThreadStart(detectSharedMemThreadFunc);
        Com.Assert(ts != null, "ts == null");
        _memDetectThread = new Thread(ts);
        Com.Assert(_memDetectThread != null, "@_memDetectThread == null");
        _memDetectThread.Start();

        return true;
    }

    private void detectSharedMemThreadFunc()
    {
        Debug.Log("Mem-detecting Thread: start detecting...");
        while (_mainThreadAlive)
        {
            try
            {
                _sharedMemory.readMsg();            
            }
            catch (Exception)
            {
                Debug.Log("Mem-detecting Thread: an interruption exception occured, mem-detecting thread terminate. ");
            }
        }
    }
}
