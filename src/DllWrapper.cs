/*
 * Declares the managed side of several native boundaries: Win32 calls from user32 and kernel32,
 * and entry points in the conn, imgdec, ItemClient and ClientDll libraries, together with the
 * structs and cdecl delegate types these libraries exchange with the host. The ItemClient part
 * runs both ways. The host passes ICDLLInit a pair of callbacks for reading and freeing files. It
 * passes ICInit an ItemDLLHost filled with window, drawing, sound and networking callbacks. It
 * then pushes input, socket and user data in through the ICOn* entry points, with ICFinalize as
 * the closing call. The only managed state is the static window handle.
 */
using System;
using System.Runtime.InteropServices;

public class DllWrapper
{	//locate the window
	/// <summary>
	/// Shared by every caller through the static property; it starts as IntPtr.Zero and changes
	/// only when something assigns currentWindowHandle.
	/// </summary>
	private static IntPtr m_currentWindowHandle = IntPtr.Zero;
	public static IntPtr currentWindowHandle
	{
		get
		{
			return m_currentWindowHandle;
		}
		set
		{
			m_currentWindowHandle = value;
		}
	}
	/// <summary>
	/// Adds a byte offset by going through a 64-bit integer, so the same code runs in 32- and
	/// 64-bit processes; for example 0x1000 with offset 16 gives 0x1010, and a negative offset
	/// moves backwards. In a 32-bit process the IntPtr constructor throws OverflowException if the
	/// sum does not fit in 32 bits.
	/// </summary>
	public static IntPtr IntPtrOffset(IntPtr origPtr, int offset)
	{
		return new IntPtr((long)origPtr+offset);
	}
	
	//for win32 accessing
	//win32
	[StructLayout(LayoutKind.Sequential)]
	public struct Point
	{
	    /// <summary>
	    /// Two sequential 32-bit fields give the same layout as the Win32 POINT, so the struct can
	    /// be passed by ref to the coordinate calls below, which overwrite x and y in place.
	    /// </summary>
	    public int x;
	    public int y;
	}	
	/// <summary>
	/// Both conversions use the given window's client area as the reference and return false on
	/// failure; because SetLastError is set, the error code can then be read with
	/// Marshal.GetLastWin32Error.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool ScreenToClient(IntPtr handle, ref Point point);

	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool ClientToScreen(IntPtr handle, ref Point point);
	
	//kernel32
	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern IntPtr CreateFileMapping(IntPtr hFile, IntPtr lpAttribute,
	   uint flProtected, uint dwMaxSizeHigh, uint dwMaxSizeLow, string name);

	/// <summary>
	/// Returns the base address of a view onto a mapping from CreateFileMapping; the view is
	/// released with UnmapViewOfFile, and the mapping handle separately with CloseHandle.
	/// </summary>
	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern IntPtr MapViewOfFile(IntPtr hFileMappingObject,
	   uint dwDesiredAccess, uint dwFileOffsetHigh, uint dwFileOffsetLow, int dwNumberOfBytesToMap);
	
	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool UnmapViewOfFile( IntPtr lpBaseAddress );
	
	[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool CloseHandle(IntPtr handle);
    
	/// <summary>
	/// Bound under a private name so the public GetCommandLine wrapper can return a string instead
	/// of the raw pointer.
	/// </summary>
	[DllImport("kernel32.dll", EntryPoint = "GetCommandLine", CharSet = CharSet.Auto, SetLastError = true)]
	private static extern IntPtr GetCommandLinePtr();
	/// <summary>
	/// Returns a managed copy of the process command line; the native buffer stays owned by the
	/// process and is never freed here.
	/// </summary>
	public static string GetCommandLine()
	{
		return Marshal.PtrToStringAuto(GetCommandLinePtr());
	}
	
	//user32
	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern uint GetWindowThreadProcessId(IntPtr hwnd, ref uint lpdwProcessId); 
	
	/// <summary>
	/// Returning false from this callback stops EnumWindows early; the delegate only has to stay
	/// reachable for the duration of the EnumWindows call, which is synchronous.
	/// </summary>
	public delegate bool WNDENUMPROC(IntPtr hwnd,uint lParam);
	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool EnumWindows(WNDENUMPROC lpEnumProc, uint lparam);
	
	/// <summary>
	/// CharSet.Auto lets the marshaler pick the ANSI or wide entry point and convert lpString to
	/// the matching encoding.
	/// </summary>
	[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
	public static extern bool SetWindowText(IntPtr hwnd, string lpString);
	
	//conn.dll
	[DllImport("conn", CharSet = CharSet.Auto, SetLastError=true)]
	public static extern int DoData([MarshalAs(UnmanagedType.LPArray)] byte[] buffer, 
									uint size, 
									[MarshalAs(UnmanagedType.LPArray)] byte[] resultBuffer );
	
	//imgdec.dll
	[DllImport("imgdec", CharSet = CharSet.Auto, SetLastError=true)]
	public static extern int UCIDecode([MarshalAs(UnmanagedType.LPArray)] byte[] buffer, int len, 
		IntPtr destPtr, ref int stride, ref int w, ref int h, ref int b);	
	/// <summary>
	/// UCIFree is the release call in the same library; UCIDecode takes the input bytes and their
	/// length and reports stride, width, height and b through its ref arguments.
	/// </summary>
	[DllImport("imgdec", CharSet = CharSet.Auto, SetLastError=true)]
	public static extern int UCIFree(IntPtr dst);
	
	//for ic methods
	//class ICDLLInit
	public struct ICDLLInitData 
	{
		/// <summary>
		/// The struct has no layout attribute, but C# structs default to sequential layout, so
		/// cbSize and the two delegates reach ICDLLInit in declaration order, each delegate
		/// marshaled as a function pointer. Both delegates must stay referenced from managed code
		/// while the native side may still call them; otherwise the garbage collector can reclaim
		/// them and leave dangling pointers.
		/// </summary>
		public int cbSize;
		public ICFuncReadFile funcReadFile;
		public ICFuncFreeFileContent funcFreeFileCount;
	}
	//collection of cdecl functions to the host
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate IntPtr ICFuncReadFile(string filename, IntPtr bufLen);
	/// <summary>
	/// Counterpart of ICFuncReadFile: content it returned as a raw pointer comes back here to be
	/// released, and its length travels through the bufLen pointer rather than a return value.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncFreeFileContent(IntPtr fileContent);
	/// <summary>
	/// Every callback type carries the cdecl attribute so that the function pointer handed to
	/// native code uses the calling convention the C side calls with; a mismatch would unbalance
	/// the stack on return.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate int ICFuncCreateWnd(int parent, int x, int y, int w, int h, 
		int captionHeight, bool visible, int nExParams, IntPtr exParams);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncSetPosAndSize(int wnd, int x, int y, int w, int h);
	/// <summary>
	/// The results come back through four raw pointers, so an implementation must write through
	/// them, for example with Marshal.WriteInt32, instead of returning values.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncGetPosAndSize(int wnd, 
		IntPtr px, 
		IntPtr py, 
		IntPtr pw, 
		IntPtr ph);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncSetVisible(int wnd, bool visible);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncSetCapture(int wnd);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncReleaseCapture(int wnd);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncDestroyWnd(int wnd);
	
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncBeginDraw(int wnd, int x, int y, int w, int h);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void ICFuncDrawImage(int wnd, string imgPath, int x, int y);
	/// <summary>
	/// Width and height also return through pointers here, and the bool result marshals as a 4-byte
	/// Win32 BOOL by default.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate bool ICFuncGetImageSize(string imgPath, IntPtr pw, IntPtr ph );
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate uint ICFuncGetPixelColor(string imgPath, int x, int y);
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncDrawImageClip( int wnd, string imgPath, int dstx, int dsty, int dstw, int dsth, int srcx, int srcy, int srcw, int srch );
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncDrawColorBlock(int wnd, uint color, int x, int y, int w, int h );
	/// <summary>
	/// The text arrives as a pointer plus textLen rather than as a marshaled string, so the
	/// callback reads it from pText; nExParams and exParams follow the same count-plus-pointer
	/// pattern as ICFuncCreateWnd.
	/// </summary>
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncDrawTextBlock(int wnd, IntPtr pText, int textLen, string font, int size, bool bold, uint color, int x, int y, int w, int h, int hAlign, int vAlign, bool underline, int nExParams, IntPtr exParams );
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncCalcTextSize(int wnd, IntPtr pText, int textLen, string font, int size, bool bold, IntPtr pw, IntPtr ph, int nExParams, IntPtr exParams );
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncEndDraw(int wnd);
	
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncOpenWindow(int icwnd, string exParams);
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncPlaySoundEffect(string soundFile);
	/// <summary>
	/// SizeParamIndex = 3 tells the marshaler that wDataSize, the fourth parameter, gives the
	/// element count of dataBuffer when native code calls this delegate, so a managed array of that
	/// length is built.
	/// </summary>
	[UnmanagedFunctionPointer( CallingConvention.Cdecl ) ]
	public delegate void ICFuncSendData(ushort wMainCmdID, 
		ushort wSubCmdID,
		[MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] byte[] dataBuffer, 
		ushort wDataSize);
	
	/// <summary>
	/// Passed by ref to ICInit. The field order and types form the binary layout that the native
	/// side reads, so no field can be reordered or retyped without changing the native struct as
	/// well. Each callback field becomes a function pointer, and the delegates assigned to them
	/// must stay referenced for as long as ItemClient may call back.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct ItemDLLHost 
	{
		public int cbSize;
		public int nGameKindID;
		/// <summary>
		/// An inline fixed buffer of 32 characters whose width follows the struct's CharSet; longer
		/// strings are truncated when marshaled.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string szResFolder;
		public int lCellScore;
		/// <summary>
		/// A bool field marshals as a 4-byte Win32 BOOL by default, not as a single byte.
		/// </summary>
		public bool bMatchRoom;
		public uint dwFlags;
		public uint dwUserID;
		//void* callbacks
		public ICFuncSendData funcSendData;
		public ICFuncCreateWnd funcCreateWnd;
		public ICFuncSetPosAndSize funcSetPosAndSize;
		public ICFuncGetPosAndSize funcGetPosAndSize;
		public ICFuncSetVisible funcSetVisible;
		public ICFuncSetCapture funcSetCapture;
		public ICFuncReleaseCapture funcReleaseCapture;
		public ICFuncDestroyWnd funcDestroyWnd;
		public ICFuncBeginDraw funcBeginDraw;
		public ICFuncDrawImage funcDrawImage;
		public ICFuncGetImageSize funcGetImageSize;
		public ICFuncGetPixelColor funcGetPixelColor;
		public ICFuncDrawImageClip funcDrawImageClip;
		public ICFuncDrawColorBlock funcDrawColorBlock;
		public ICFuncDrawTextBlock funcDrawTextBlock;
		public ICFuncCalcTextSize funcCalcTextSize;
		public ICFuncEndDraw funcEndDraw;
		public ICFuncOpenWindow funcOpenWindow;
		public ICFuncPlaySoundEffect funcPlaySoundEffect;
	}
	
	// callbacks defined.
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern void ICOnWndClose(int wnd);
	
	/// <summary>
	/// Values for the mouseEvent argument of ICOnMouseEvent, numbered 0 to 10 in order.
	/// </summary>
	public static int IC_LKEventMouseIn = 0;
	public static int IC_LKEventMouseOut = 1;
	public static int IC_LKEventMouseMove = 2;
	public static int IC_LKEventLButtonDown = 3;
	public static int IC_LKEventLButtonUp = 4;
	public static int IC_LKEventRButtonDown = 5;
	public static int IC_LKEventRButtonUp = 6;
	public static int IC_LKEventMouseWheelDown = 7;
	public static int IC_LKEventMouseWheelUp = 8;
	public static int IC_LKEventMouseDblClick = 9;
	public static int IC_LKEventSetCursor = 10;
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern void ICOnMouseEvent(int wnd, int mouseEvent, int localX, int localY);
	
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern int ICGetHitTest(int wnd, int localX, int localY);
	
	/// <summary>
	/// Values for the ui argument of ICSetItemClientVisible.
	/// </summary>
	public static int SICV_INVETORY = 0;
	public static int SICV_PRESENT_CENTER = 1;
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern bool ICSetItemClientVisible(int ui, bool visible);
	
	/// <summary>
	/// The byte array goes across as a pointer to its first element with no length attached, so
	/// wDataSize is what tells the native side how many bytes to read.
	/// </summary>
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern void ICOnSocketRead(ushort wMainCmdID, ushort wSubCmdID, byte[] buffer, ushort wDataSize);
	
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern void ICOnUserInfoChanged(int gold, double kCoin, int crystal);
	
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern int ICGetItemCount(int itemID);
	
	/// <summary>
	/// ICDLLInit and ICInit take their structs by ref, so the native side receives the address of
	/// the marshaled copy.
	/// </summary>
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern bool ICDLLInit(ref ICDLLInitData dllInitData);
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern bool ICInit(ref ItemDLLHost host);
	[DllImport("ItemClient", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern bool ICFinalize();
		
	//ClientDll
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct AddParam
	{
		/// <summary>
		/// Sequential with CharSet.Ansi: x, y, then two cdecl callbacks marshaled as function
		/// pointers in declaration order for add.
		/// </summary>
		public int x;
		public int y;
		public AfterAddOperation afterAddOperation;
		public AfterAddOperation2 afterAddOperation2;
	}
	
	/// <summary>
	/// Both callback types share one signature: a result code plus a text pointer and its length,
	/// read from pText rather than marshaled as a string.
	/// </summary>
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void AfterAddOperation(int result, IntPtr pText, int len);
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void AfterAddOperation2(int result, IntPtr pText, int len);

	/// <summary>
	/// Takes AddParam by ref and returns an int; the delegates inside it must stay referenced for
	/// as long as the native side may invoke them.
	/// </summary>
	[DllImport("ClientDll", CharSet = CharSet.Auto, SetLastError=true, CallingConvention=CallingConvention.Cdecl)]
	public static extern int add(ref AddParam param);
}
