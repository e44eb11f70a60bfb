/*
 * Declares cdecl bindings into ECSDK.dll, split into general SDK setup (callback registration,
 * initialization, server environment, tracing, login) and VoIP call and media controls. Two entry
 * points that take byte-array paths are kept private and reached only through public wrappers.
 * Each wrapper appends a zero byte before passing the array, because the native side reads a
 * zero-terminated string. Callback and login structs are passed by reference, so the native code
 * receives their address.
 */
using System;
using System.Runtime.InteropServices;

namespace JalnoTra
{
    //SDK通用接口，调用ECSDK.dll
    class NativeInterfaceMethods
    {
        private const string DLL_NAME = "ECSDK.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetGeneralCallBackFuction(ref ECGeneralCallBackInterface callback);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ECSDK_Initialize();

        /// <summary>
        /// EntryPoint keeps the native export name while freeing the managed name for the public
        /// wrapper, so callers cannot skip adding the terminator.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetServerEnvType")]
        private static extern Int32 NativeSetServerEnvType(Int32 nEnvType, Byte[] serverFile);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, EntryPoint = "SetTraceFlag")]
        private static extern Int32 NativeSetTraceFlag(Int32 level, Byte[] logFileName);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 Login(ref ECLoginInfo loginInfo);

        //设置服务器地址配置文件，路径为utf8，SDK读取以0结尾的字符串
        public static Int32 SetServerEnvType(Int32 nEnvType, Byte[] serverFile)
        {
            // For example, a 10-byte UTF-8 path reaches the SDK as 11 bytes ending in 0.
            return NativeSetServerEnvType(nEnvType, TerminatedBytes(serverFile));
        }

        //设置日志级别和日志文件，路径为utf8，SDK读取以0结尾的字符串
        public static Int32 SetTraceFlag(Int32 level, Byte[] logFileName)
        {
            return NativeSetTraceFlag(level, TerminatedBytes(logFileName));
        }

        //返回末尾补0的Byte数组拷贝
        public static Byte[] TerminatedBytes(Byte[] source)
        {
            // A null path stays null rather than becoming a one-byte terminated array.
            if (source == null)
            {
                return null;
            }
            // A new array is zero-filled, so the extra last slot already holds the terminator. An
            // empty source yields the single byte {0}.
            Byte[] target = new Byte[source.Length + 1];
            // Only source.Length bytes are copied, which leaves target's final byte untouched at
            // zero.
            CYDEVEXCall.Copy(source, 0, target, 0, source.Length);
            return target;
        }
    }

    //VoIP呼叫接口，调用ECSDK.dll
    partial class NativeVoipMethods
    {
        private const string DLL_NAME = "ECSDK.dll";

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetVoIPCallBackFuction(ref ECVoipCallBackInterface callback);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 MakeCall(out IntPtr outCallid, Int32 callType, string called);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 ReleaseCall(string callid, Int32 reason);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 AcceptCall(string callid);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 MakeCallBack(out UInt32 matchKey, string caller, string called, string callerDisplay, string calledDisplay);

        /// <summary>
        /// Both values are in/out. By default a bool parameter is marshaled as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetAudioConfigEnabled(Int32 type, ref bool enabled, ref Int32 mode);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetAudioConfigEnabled(Int32 type, bool enabled, Int32 mode);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetMute(bool on);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool GetMuteStatus();

        /// <summary>
        /// Camera data is returned as a raw pointer that the caller must read through marshaling.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 GetCameraInfo(out IntPtr cameraInfo);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SelectCamera(Int32 cameraIndex, Int32 capabilityIndex, Int32 fps, Int32 rotate, bool force);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetVideoBitRates(Int32 bitrates);

        /// <summary>
        /// The SDK receives window handles for the remote and local video surfaces.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 SetVideoView(IntPtr remoteView, IntPtr localView);
    }
}
