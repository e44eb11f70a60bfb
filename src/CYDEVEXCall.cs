/*
 * Wraps a native calling library as one shared object that logs in, places and answers voice or
 * video calls, and relays the library's callbacks to listeners the UI assigns. The constructor
 * registers managed callback delegates with the native side, loads the account configuration and
 * initialises the library, in that order. LoginCYDEVEX depends on that initialisation result and
 * prepares per-user config and log paths before calling the native login. The field callingCallid
 * is the shared call state: makeCall and onCallIncoming set it, release and failure callbacks
 * clear it, and while it is set new incoming calls are refused as busy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace JalnoTra
{
    /**
    *  与Demo有关的操作
    */
    class CYDEVEXCall
    {       
        // 单例
        public static readonly CYDEVEXCall instance = new CYDEVEXCall();
        
        /// <summary>
        /// The callback structs live in fields of the static singleton, so the delegates they
        /// reference stay reachable by the garbage collector while native code may still invoke
        /// them.
        /// </summary>
        private ECGeneralCallBackInterface generalcf = new ECGeneralCallBackInterface();
        private ECVoipCallBackInterface voipcf = new ECVoipCallBackInterface();
        
        /// <summary>
        /// Filled by readConfigFile in the constructor; LoginCYDEVEX reads its appKey, appToken,
        /// username, password, authType and logLevel.
        /// </summary>
        public AccountConfigInfo configInfo = new AccountConfigInfo();
        
        /// <summary>
        /// Listeners set from outside; every callback below checks them for null, so events that
        /// arrive before one is assigned are dropped.
        /// </summary>
        public ILoginInterface loginInterface = null;
        public IVoIPCallInterface voipcallInterface = null;
        
        /// <summary>
        /// Set true only on State_ConnectSuccess and false on any later state other than
        /// State_Connecting.
        /// </summary>
        public bool isLogin = false;
        //记录当前正在处理的Callid
        public string callingCallid = null;
        public string chatUserAccount = "";

        //返回给SDK设置语音会议麦克风控制参数
        private Dictionary<UInt32, Boolean> micControlMap = new Dictionary<UInt32, Boolean>();
        private Dictionary<UInt32, String> matchKeyPwdMap = new Dictionary<UInt32, String>();

        /// <summary>
        /// Result of ECSDK_Initialize; LoginCYDEVEX treats 0 as success and refuses to log in for
        /// any other value.
        /// </summary>
        private int initCYDEVEXRet = 0;

        private CYDEVEXCall()
        {
            // Handlers are bound before the SDK is initialised, so callbacks raised during
            // initialisation or login already have a target.
            generalcf.pfonConnectState = new onConnectState(onConnectState);
            generalcf.pfonLogInfo = new onLogInfo(onLogInfo);
            generalcf.pfonLogOut = new onLogOut(onLogOut);
            generalcf.pfonSoftVersion = new onSoftVersion(onSoftVersion);
            NativeInterfaceMethods.SetGeneralCallBackFuction(ref generalcf);

            voipcf.pfonCallIncoming = new onCallIncoming(onCallIncoming);
            voipcf.pfnonCallEvents = new onCallEvents(onCallEvents);
            voipcf.pfonMakeCallBack = new onMakeCallBack(onCallBack);
            voipcf.pfonRemoteVideoRatio = new onRemoteVideoRatio(onRemoteVideoRatio);
            NativeVoipMethods.SetVoIPCallBackFuction(ref voipcf);
            
            configInfo.readConfigFile();
            
            // Runs after the callbacks are registered and the config is read; the result is kept
            // rather than thrown so login can report it.
            initCYDEVEXRet = NativeInterfaceMethods.ECSDK_Initialize();
        }
        //Byte数组拷贝
        public static unsafe void Copy(Byte[] source, int sourceOffset, Byte[] target, int targetOffset, int count)
        {
            // Checks run before pinning so invalid arguments throw ArgumentException and never
            // reach the pointer loop.
            if ((source == null) || (target == null))
            {
                throw new System.ArgumentException();
            }

            if ((sourceOffset < 0) || (targetOffset < 0) || (count < 0))
            {
                throw new System.ArgumentException();
            }

            // Subtracting from Length avoids overflow in offset + count; for example source length
            // 10 with sourceOffset 4 allows count up to 6, and count 7 throws.
            if (((source.Length - sourceOffset) < count) ||
                ((target.Length - targetOffset) < count))
            {
                throw new System.ArgumentException();
            }
            // Both arrays are pinned so the garbage collector cannot move them while raw pointers
            // walk them one byte at a time.
            fixed (Byte* sourceBytes = source, targetBytes = target)
            {
                Byte* src = sourceBytes + sourceOffset;
                Byte* dst = targetBytes + targetOffset;
                for (int i = 0; i < count; ++i)
                {
                    *dst = *src;
                    dst++;
                    src++;
                }
            }
        }

        /// <summary>
        /// utf-8 Byte数组转换为系统默认编码GB2312的String
        /// </summary>
        /// <param name="byteUtf8"></param>
        /// <returns></returns>
        public static string Utf8ByteToDefaultString(byte[] byteUtf8)
        {
            // Defaults to the full length, so input without a zero byte is converted whole.
            int offset = byteUtf8.Length;
            int i;
            for (i = 0; i < byteUtf8.Length; i++)
            {
                // Native strings arrive in fixed buffers padded with zeros; only the bytes before
                // the first zero are used, so {0x41,0x42,0,0x43} gives offset 2 and the result
                // "AB".
                if (byteUtf8[i] == 0)
                {
                    offset = i++;
                    break;
                }
            }

            // Re-encodes the UTF-8 bytes into the system default code page and then decodes them
            // with that same code page. Characters the code page cannot hold do not come back
            // unchanged, and a null array throws on the Length read above.
            Byte[] bytes = Encoding.Convert(Encoding.UTF8, Encoding.Default, byteUtf8, 0, offset);
            string result = System.Text.Encoding.Default.GetString(bytes, 0, bytes.Length);
            return result;
        }

        /// <summary>
        ///  将系统当前编码的String转utf8格式的Byte数组 
        /// </summary>
        /// <param name="strUnicode"></param>
        /// <returns></returns>
        public static byte[] DefaultStringToUtf8Byte(string strUnicode)
        {
            if (strUnicode == null)
            {
                return null;
            }
            // Encodes the .NET string straight to UTF-8; no zero terminator is appended and null
            // input returns null.
            Byte[] defaultBytes = Encoding.UTF8.GetBytes(strUnicode);
            return defaultBytes;
        }

        /// <summary>
        /// 登录CCP网络电话服务器 
        /// </summary>
        /// <returns></returns>
        public string LoginCYDEVEX()
        {
            if (initCYDEVEXRet == 0)
            {
                // Missing credentials are reported as a message instead of being sent to the
                // server.
                if (configInfo.appKey.Length == 0 || configInfo.appToken.Length == 0)
                {
                    return "配置信息不全，请检查配置文件";
                }

                string curDir = Environment.CurrentDirectory;
                string configFilePath = curDir + "/config/sdk_server_config.xml";
                // Each account gets its own folder under the working directory, for example user
                // u1 uses ./u1/sdk_server_config.xml and ./u1/sdklog.log.
                string newDir = curDir + "/" + configInfo.username;
                System.IO.Directory.CreateDirectory(newDir);
                string newFilePath = newDir + "/sdk_server_config.xml";
                // The template config is copied only the first time, so an existing per-user copy
                // is kept; a missing template makes File.Copy throw.
                if (!System.IO.File.Exists(newFilePath))
                {
                    System.IO.File.Copy(configFilePath, newFilePath);
                }
                // The server config path is handed over as UTF-8 bytes, and the environment is
                // fixed to the sandbox type.
                NativeInterfaceMethods.SetServerEnvType((int)ECEnvType.EnvType_Sandbox, DefaultStringToUtf8Byte(newFilePath));

                string fn = newDir + "/sdklog.log";
                NativeInterfaceMethods.SetTraceFlag(configInfo.logLevel, DefaultStringToUtf8Byte(fn));
                ECLoginInfo loginInfo = new ECLoginInfo();
                loginInfo.appKey = configInfo.appKey;
                loginInfo.appToken = configInfo.appToken;
                loginInfo.username = configInfo.username;
                loginInfo.userPassword = configInfo.password;
                loginInfo.authType = configInfo.authType;
                // The struct is passed by reference; its string fields are marshalled as ANSI
                // pointers, as declared in ECLoginInfo.
                Int32 ret = NativeInterfaceMethods.Login(ref loginInfo);
                // Runs whatever the login result, so a camera is preselected even when ret reports
                // an error.
                selectDefaultMinResolution();
                if (ret != 0)
                {
                    return "登录失败，错误值:" + ret;
                }
                // Null means the login request was accepted; the connection outcome arrives later
                // through onConnectState.
                return null;
            }
            else
            {
                return "初始化DLL失败";
            }
        }

        /**
         * 发起VoIP呼叫
         * @param callType 呼叫类型
         * @param called 被叫号码
         * @return 返回发起的呼叫callId
        */
        public string makeCall(ECCallType callType, string called)
        {
            IntPtr ioRet;
            NativeVoipMethods.MakeCall(out ioRet, (int)callType, called);
            // The call id comes back as a native ANSI string pointer and is copied into a managed
            // string.
            string call = Marshal.PtrToStringAnsi(ioRet);
            Console.WriteLine("makeCall"+call);

            // Marks this call as current, so onCallIncoming answers any new incoming call as busy
            // until a release or failure clears it.
            callingCallid = call;
            return call;
        }

        
        /**
        * 释放通话
        * @param callid 要释放的通话的callId
        */
        public int releaseCall(string callid)
        {
            // Releasing and rejecting share one native call and differ only in the reason code
            // passed.
            return NativeVoipMethods.ReleaseCall(callid, (int)ERRS.ReasonNone);
        }

        /**
        * 拒绝通话
        * @param callid 要拒绝的通话的callId
        */
        public int rejectCall(string callid)
        {
            return NativeVoipMethods.ReleaseCall(callid, (int)ERRS.ReasonDeclined);
        }
        
         /**
         * 前台通话接口，接听来电
         * @param callId 要接听的通话callId
         */
        public int acceptCall(string callid)
        {
            return NativeVoipMethods.AcceptCall(callid);
        }

        // 呼叫即回
        public int makeCallBack(string caller, string called)
        {
            uint matchId = 0;
            
            // The native match id output is discarded; only the return code reaches the caller.
            return NativeVoipMethods.MakeCallBack(out matchId, caller, called, null, null);
        }

        public int getAudioConfigEnabled(ECAudio type, ref bool enable, ref int mode)
        {
            return NativeVoipMethods.GetAudioConfigEnabled((int)type, ref enable, ref mode);
        }
        public int setAudioConfigEnabled(ECAudio type, bool enable, int mode)
        {
            return NativeVoipMethods.SetAudioConfigEnabled((int)type, enable, mode);
        }
        
         /**
         * 是否开启语音静音
         */
        public int setMute(Boolean on)
        {
            return NativeVoipMethods.SetMute(on);
        }

        /**
         * 返回语音静音状态
         */
        public bool getMuteStatus()
        {
            return NativeVoipMethods.GetMuteStatus();
        }

        //视频通话，获取摄像头信息
        public List<ECCameraInfo> getCameraInfo()
        {
            IntPtr ioRet;
            // The native side returns a count and a pointer to a contiguous array of ECCameraInfo
            // structs.
            Int32 count = NativeVoipMethods.GetCameraInfo(out ioRet);
            // With no cameras this returns null rather than an empty list, so callers must check
            // for null.
            if (count > 0)
            {
                Int32 size = Marshal.SizeOf(typeof(ECCameraInfo));
                List<ECCameraInfo> list = new List<ECCameraInfo>();
                for (int i = 0; i < count; i++)
                {
                    // Element i sits at base + i * SizeOf(ECCameraInfo); for example with a
                    // 40-byte struct, element 2 starts 80 bytes past ioRet.
                    IntPtr item = (IntPtr)((Int64)ioRet + size * i);
                    ECCameraInfo info = (ECCameraInfo)Marshal.PtrToStructure(item, typeof(ECCameraInfo));
                    list.Add(info);
                }
                return list;
            }
            return null;
        }

        //视频通话，选择摄像头
        public int selectCamera(int cameraIndex, int capabilityIndex, int fps)
        {
            return NativeVoipMethods.SelectCamera(cameraIndex, capabilityIndex, fps, (int)ECROTATE.ROTATE_AUTO, false);
        }

        /**
         * 选择采集分辨率最小的视频帧率
         *  此函数只是一个流程演示用，开发者需要结合实际业务选择合适的设备以及合适的分辨率
         */
        public void selectDefaultMinResolution()
        {
            IntPtr ioRet;
            Int32 count = NativeVoipMethods.GetCameraInfo(out ioRet);   
            if (count > 0)
            {
                // Only the first camera in the returned array is examined.
                ECCameraInfo info = (ECCameraInfo)Marshal.PtrToStructure(ioRet, typeof(ECCameraInfo));
                if (info != null && info.capabilityCount > 0)
                {
                    UInt32 minIndex = 0;
                    UInt32 minResolution = 0;
                    Int32 minFps = 0;

                    // 公式m=(h*w)
                    // 通过公式m比较每个分辨率，得出最小分辨率的索引（minIndex）、最小分辨率（minResolution）、最小分辨率下的最大帧率（minFps）
                    Int32 size = Marshal.SizeOf(typeof(ECCameraCapability));
                    IntPtr tempIp = info.capability;
                    // Capabilities are compared by pixel count; for 640x480 (307200), 320x240
                    // (76800) and another 320x240, index 1 wins because only a strictly smaller
                    // count replaces the current minimum, so the first of equal entries is kept.
                    for (int i = 0; i < info.capabilityCount; i++)
                    {
                        IntPtr ip = (IntPtr)((Int64)tempIp + size * i);
                        ECCameraCapability cap = (ECCameraCapability)Marshal.PtrToStructure(ip, typeof(ECCameraCapability));
                        UInt32 resolution = (UInt32)(cap.width * cap.height);
                        // The first entry seeds the minimum, so no sentinel value is needed.
                        if (i == 0) 
                        {
                            minIndex = 0;
                            minResolution = resolution;
                            minFps = cap.maxfps;
                        }
                        else 
                        {
                            if (resolution < minResolution) 
                            {
                                minIndex = (UInt32)i;
                                minResolution = resolution;
                                minFps = cap.maxfps;
                            }
                        }
                    }

                    // Selects the chosen capability on this camera at its maximum frame rate with
                    // automatic rotation.
                    NativeVoipMethods.SelectCamera(info.index, (Int32)minIndex, minFps, (int)ECROTATE.ROTATE_AUTO, false);
                }
            }
        }

        public void setVideoBitRates(Int32 bitrates)
        {
            NativeVoipMethods.SetVideoBitRates(bitrates);
        }

        /**
         * 视频通话，设置远端通话视图和本地视图
         */
        public int setVideoView(IntPtr remoteView, IntPtr localView)
        {
            return NativeVoipMethods.SetVideoView(remoteView, localView);
        }

        #region SDK回调
        //SDK回调函数        
        public void onConnectState(ECConnectState state)
        {
            // Success marks the session as logged in and notifies the listener.
            if (state.code == ECConnectStateCode.State_ConnectSuccess)
            {
                Console.WriteLine("[CYDEVEXCall onConnected]");
                isLogin = true;
                if (loginInterface != null)
                {
                    loginInterface.onConnected();
                }

            }
            else if (state.code != ECConnectStateCode.State_Connecting)
            {
                isLogin = false;
                Console.WriteLine("[CYDEVEXCall onConnectError]");
                if (loginInterface != null)
                {
                    loginInterface.onConnectError(state);
                }
            }
        }

        public void onCallIncoming(IntPtr pComing)
        {
            // The native pointer is copied into a managed struct before use.
            ECVoIPComingInfo comingInfo = (ECVoIPComingInfo)Marshal.PtrToStructure(pComing, typeof(ECVoIPComingInfo));

            // Only one call is handled at a time: while another is current, the new one is
            // released at once with a busy reason and the listener never hears of it.
            if (this.callingCallid != null)
            {
                NativeVoipMethods.ReleaseCall(comingInfo.callid, (int)ERRS.ReasonBusy);
                return;
            }
            Int32 callType = comingInfo.callType;
            string callId = comingInfo.callid;
            string caller = comingInfo.caller;
            // The nickname comes as a zero-padded UTF-8 buffer, so it goes through the conversion
            // helper rather than being used directly.
            string nickName = Utf8ByteToDefaultString(comingInfo.nickname);
            // The incoming call becomes current before the listener runs, so a second call
            // arriving during the prompt is also refused as busy.
            this.callingCallid = callId;
            Console.WriteLine("[CYDEVEXCall onIncomingCallReceived]");
            if (voipcallInterface != null)
            {
                voipcallInterface.onIncomingCallReceived(callType, callId, caller, nickName);
            }
        }

        public void onCallEvents(Int32 reason, IntPtr call)
        {
            // A null event pointer carries no call id, so the event is skipped.
            if (call.Equals(IntPtr.Zero)) 
            {
                return;
            }

            ECVoIPCallMsg msg = (ECVoIPCallMsg)Marshal.PtrToStructure(call, typeof(ECVoIPCallMsg));
            string callid = msg.callid;
            switch (msg.eCode)
            {
                //通话失败
                case ECVoipEventCode.VECallFailed:
                    onMakeCallFailed(callid, reason);
                    break;
                //呼叫正在进行中
                case ECVoipEventCode.VECallProceeding:

                //应答振铃
                case ECVoipEventCode.VECallAlerting:

                //呼叫被接听
                case ECVoipEventCode.VECallAnswered:

                //通话已结束
                case ECVoipEventCode.VECallReleased:
                    // Only a release clears the current call, and only when it matches that call's
                    // id, so a release for some other call leaves the state alone.
                    if (msg.eCode == ECVoipEventCode.VECallReleased)
                    {
                        if (this.callingCallid != null && this.callingCallid == callid)
                        {
                            this.callingCallid = null;
                        }
                    }
                    if (voipcallInterface != null)
                    {
                        voipcallInterface.onVoIPCallStatus(msg.eCode, callid);
                    }
                    break;
            }
        }

        public void onMakeCallFailed(string callid, int reason)
        {
            // Clears the current call when it is the one that failed, so later incoming calls are
            // accepted again.
            if (this.callingCallid != null && this.callingCallid == callid)
            {
                this.callingCallid = null;
            }
            Console.WriteLine("[CYDEVEXCall onMakeCallFailed]");
            if (voipcallInterface != null)
            {
                voipcallInterface.onMakeCallFailed(callid, reason);
            }
        }

        public void onCallBack(uint matchKey, int reason, IntPtr pInfo)
        {
            Console.WriteLine("[CYDEVEXCall onCallBack]");
            if (voipcallInterface != null)
            {
                // The native struct is only marshalled when a listener exists to receive it.
                ECCallBackInfo info = (ECCallBackInfo)Marshal.PtrToStructure(pInfo, typeof(ECCallBackInfo));
                voipcallInterface.onCallBack(reason, info);
            }
        }

        public void onRemoteVideoRatio(string CallidOrConferenceId, int width, int height, int type, string member)
        {
            Console.WriteLine("[CYDEVEXCall onRemoteVideoRatio]");
            if (voipcallInterface != null)
            {
                //type为0是呼叫，其它为会议
                voipcallInterface.onRemoteVideoRatio(CallidOrConferenceId, width, height, type != 0, member);
            }
        }

        public void onLogOut(Int32 reason)
        {
            Console.WriteLine("[CYDEVEXCall onLogOut]" + reason);

        }

        public void onLogInfo(string loginfo)
        {
            Console.WriteLine("[CYDEVEXCall onLogInfo]" + loginfo);
        }

        public void onSoftVersion(string softVersion, int updateMode, IntPtr updateDesc)
        {
            System.Collections.Generic.List<byte> byteList = new System.Collections.Generic.List<byte>();
            int i = 0;
            byte ret;
            // The description length is not passed in, so bytes are read one by one until the
            // terminating zero.
            while ((ret = Marshal.ReadByte(updateDesc, i++)) != 0)
            {
                byteList.Add(ret);
            }
            Utf8ByteToDefaultString(byteList.ToArray());
        }
        #endregion
    }
}
