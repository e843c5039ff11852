/*
 * Decodes UCI data through the native DllWrapper.UCIDecode into a managed pixel array of stride ×
 * height bytes. The param must be a UCIDecoderParam. The decoder fills its fields by reference, so
 * afterward the caller can read width, height, bpp and stride from it.
 */
using System;
using System.Runtime.InteropServices;
public class UCIDecoder : IResourceDecoder {
	public class UCIDecoderParam {
		public int w ;
		public int h ;
		public int bpp ;
		public int stride ;
	}

	private static readonly UCIDecoder c_instance ;
	private static readonly byte[] c_staticLocker = new byte[0];
	static UCIDecoder(){
		if(c_instance == null)
		{
			lock(c_staticLocker){
				if(c_instance == null){
					c_instance = new UCIDecoder();
				}
			}
		}
	}

	public static UCIDecoder instance{
		get{return c_instance;}
	}

	private UCIDecoder(){}

	public byte[] decode( byte[] rawBytes, object param ){
		byte[] decodeData = null;
		UCIDecoderParam ucidParam = (UCIDecoderParam)param ;

		// A single native slot of pointer size receives the address of the decoded pixels.
		IntPtr result = Marshal.AllocHGlobal(IntPtr.Size);
		DllWrapper.UCIDecode(rawBytes, rawBytes.Length, result, ref ucidParam.stride, ref ucidParam.w, ref ucidParam.h, ref ucidParam.bpp);
		IntPtr pixels = Marshal.ReadIntPtr(result);
		int dataLen = ucidParam.stride * ucidParam.h ;
		// When stride or height is zero, nothing is copied and null is returned; both native
		// blocks are freed either way.
		if(dataLen > 0)
		{
			decodeData = new byte[dataLen];
			Marshal.Copy(pixels, decodeData, 0, dataLen);
		}
		
		Marshal.FreeHGlobal(result);
		DllWrapper.UCIFree(pixels);
		return decodeData;
	}
}
