/*
 * Declares the enums and 1-byte-packed sequential structs used to pass codec, network,
 * audio-processing, rotation, presence, connection, call, profile, device, statistics, callback
 * and screen-share data across the managed/native boundary. Fixed-size text and byte fields use
 * ByValTStr or ByValArray, so the marshaller copies inline buffers of exactly SizeConst elements
 * rather than pointers. Members flagged as UTF-8 are held as raw byte arrays and must be decoded
 * by the caller. Enum members without explicit values take 0, 1, 2… in declaration order, so
 * reordering or inserting members changes the integers exchanged.
 */
using System;
using System.Runtime.InteropServices;

namespace JalnoTra 
{
    #region 编码枚举定义
    /**
     * 编码类型定义
     */
    public enum ECCodec
    {
        /// <summary>
        /// Values are implicit: codec_iLBC is 0, codec_H264 is 4 and EC_codec_OPUS8 is 11.
        /// </summary>
        codec_iLBC,//iLBC
        codec_G729,//G729

        codec_PCMU,//G711U
        codec_PCMA,//G711A
        codec_H264,//H264

        codec_SILK8K,//SILK
        codec_AMR,
        codec_VP8,
        codec_SILK16K,
		//OPUS编码，音频带宽为全频带
        EC_codec_OPUS48,
        //OPUS编码，音频带宽为宽频带
        EC_codec_OPUS16,
        //OPUS编码，音频带宽为窄频带
        EC_codec_OPUS8
    }
    #endregion
    /**
     * 网络类型定义
     */
   public enum ECNetWorkType
    {
        /// <summary>
        /// NetWork_None is 0 and NetWork_End, placed after every other member, is 7, the count of
        /// the members before it.
        /// </summary>
        NetWork_None,   //未设置  
        NetWork_Wifi,   //WIFI类型
        NetWork_4G,     //4G类型
        NetWork_3G,     //3G类型
        NetWork_2G,     //2G类型
        NetWork_Internet,//有线类型
        NetWork_Other,  //其它类型
        NetWork_End
    };
    
    #region 语音
    /**
     * 语音降噪模式定义
     */
    public enum ECNsMode
    {
        /// <summary>
        /// kNsUnchanged is 0 and kNsVeryHighSuppression is 6; the numeric order follows suppression
        /// strength only from kNsLowSuppression upward.
        /// </summary>
        kNsUnchanged,            //保持不变 
        kNsDefault,              //平台默认
        kNsConference,           // 会议
        kNsLowSuppression,       //低级抑制
        kNsModerateSuppression,  // 中级抑制
        kNsHighSuppression,      // 高级抑制
        kNsVeryHighSuppression,  // 非常高级抑制
    };

    /**
     * 语音回音抑制模式定义
     */
    public enum ECEchoMode
    {
        /// <summary>
        /// EcUnchanged is 0 through EcAecm at 4.
        /// </summary>
        EcUnchanged,      // 保持不变
        EcDefault,        // 平台默认
        EcConference,     // 会议  回音消除
        EcAec,            // 回音消除
        EcAecm,           // 回音控制
    };

    /**
     * 语音自动增益模式定义
     */
    public enum ECAgcMode
    {
        /// <summary>
        /// AgcUnchanged is 0 through AgcFixedDigital at 4.
        /// </summary>
        AgcUnchanged,           // 保持不变
        AgcDefault,             // 平台默认
        AgcAdaptiveAnalog,      // 适应模拟 自动增益和数字自动增益均可
        AgcAdaptiveDigital,     // 适应数字 自动增益(不推荐)
        AgcFixedDigital         // 数字自动增益
    };
    #endregion
    #region 视频
    /*
     * 视频通话设置旋转角度
     */
    public enum ECROTATE
    {
        /// <summary>
        /// Because ROTATE_AUTO takes 0, the numeric value is not the angle over 90: ROTATE_0 is 1
        /// and ROTATE_90 is 2.
        /// </summary>
        ROTATE_AUTO,    // 自动
        ROTATE_0,
        ROTATE_90,
        ROTATE_180,
        ROTATE_270
    };
    #endregion

    #region 信息枚举定义
    /**
     * 账户在线状态改变状态码
     */
    public enum ECStateType
    {
        /// <summary>
        /// State_End is 3, after the three real states.
        /// </summary>
        State_Unknown,  //未知
        State_Online,   //上线 
        State_Offline,  //下线
        State_End
    };
   
   /**
    * 账户子状态改变状态码 
    */
    public enum ECSubStateType
    {
        SubState_Unknown,   //未知
        SubState_NotDisturb,//勿扰
        SubState_Away,      //离开
        SubState_Busy,      //忙碌
        SubState_Hide,      //隐身
        SubState_End
    };
    #endregion
    #region for screen share
    /// <summary>
    /// Share_Device_Type_Screen is 0 and Share_Device_Type_Windows is 1.
    /// </summary>
    public enum ECShareDeviceType
    {
        Share_Device_Type_Screen,
        Share_Device_Type_Windows
    };
    #endregion
    #region SDK回调
    #region 登录状态回调
    /**
     * 连接状态  
     */
    public enum ECConnectStateCode
    {
        /// <summary>
        /// Values are written out explicitly, so reordering these members leaves their numbers
        /// unchanged.
        /// </summary>
        State_ConnectSuccess=0,	/**< 成功 */
        State_Connecting =1,		/**< 正在连接 */
        State_ConnectFailed=2,	/**< 连接失败 */
        State_ConnectKickOff=3,	/**< 登录确权失败(其他设备已登录或连接被踢出) */
        State_ConnectForceLogOff = 4,/** 收到服务器特殊状态码378强制下线 */
    };

	/**
	 * 连接状态参数 
	 */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECConnectState
    {
        /// <summary>
        /// With an int-based enum and Pack = 1 the struct is 8 bytes: code at offset 0, reason at
        /// offset 4.
        /// </summary>
        public ECConnectStateCode code;/** 连接状态 */
        public Int32 reason;         /** 具体原因 */
    };
    #endregion
    #region 呼叫状态回调
    /**
    *  呼叫事件通知 
    */
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct ECVoIPCallMsg
    {
        public ECVoipEventCode eCode;                  /** 呼叫事件类型 */                

        public Int32 callType;  //通话类型，国内、国际、回拨

        /// <summary>
        /// ByValTStr counts the terminating null within SizeConst, so at most 63 characters fit;
        /// longer strings are truncated when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string callid;                 /** 通话ID */

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string caller;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string callee;
    };
    #endregion
    #endregion
    #region 用户资料
    /**
     * 账户详细信息，用来设置和获取
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECPersonInfo
    {
        /// <summary>
        /// With Pack = 1 there is no padding: sex sits at offset 8, nickName at 12, birth at 140,
        /// sign at 160, for 1184 bytes in all.
        /// </summary>
        public UInt64 version; //版本
        public Int32 sex;    //性别：0 男， 1 女
        /// <summary>
        /// Raw UTF-8 bytes; decode with Encoding.UTF8 and drop any trailing zero bytes before
        /// display.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] nickName;   //昵称， UTF8格式
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string birth;      //生日， UTF8格式字符串，长度19字节，实际格式为YYYY-MM-DD 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
        public byte[] sign;       //个性签名，UTF8格式
    };
    #endregion
    #region 摄像头设备
    /**
     * 摄像头采集能力
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECCameraCapability
    {
        /// <summary>
        /// Three Int32 fields make each entry 12 bytes, the stride used when walking
        /// ECCameraInfo.capability.
        /// </summary>
        public Int32 width;  //宽
        public Int32 height; //高
        public Int32 maxfps; //最大帧率
    };

    /**
     * 摄像头信息
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ECCameraInfo
    {
        /// <summary>
        /// Declared as a class, so it is marshalled by reference and may be null.
        /// </summary>
        public Int32 index;           //摄像头索引
        public Int32 capabilityCount; //采集能力个数
        /// <summary>
        /// Points to capabilityCount consecutive ECCameraCapability entries; read the entry at i
        /// from capability + i * 12 with Marshal.PtrToStructure, e.g. 3 entries span 36 bytes.
        /// </summary>
        public IntPtr capability;     //采集能力数组，参考ECCameraCapability
    };
    #endregion
    #region 麦克风设备
    /**
     * 语音会议麦克风信息
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECMicroPhoneInfo
    {
        public Int32 index;//索引
        /// <summary>
        /// UTF-8 bytes, unlike guid, which is marshalled as an ANSI string.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] name; //工作音频设备名，UTF8
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string guid;//工作音频设备唯一标识GUID
    };
    #endregion
    #region 账户状态
    /**
     *  账户状态
     */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECPersonState
    {
        /// <summary>
        /// With the default ANSI character set each ByValTStr character is one byte, so the struct
        /// totals 128 + 128 + 20 + 4096 + 16 = 4388 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string accound;  //账号信息
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public Byte[] nickName; //昵称， UTF8格式
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string timestamp; //UTC 时间戳
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
        public string userData; //用户数据
        public Int32 netType; //网络类型
        public Int32 state; //在线状态
        public Int32 subState; //在线子状态
        /// <summary>
        /// Plain Int32 code, not an enum.
        /// </summary>
        public Int32 device;//登录设备（0 - PC, 1 - Mac, 2 - Android, 3 - iOS, 4 - WP）
    };
    #endregion
    #region 通话统计信息
    /**
     * 媒体网络传输信息统计
    */
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECMediaStatisticsInfo
    {
        /// <summary>
        /// Example: a value of 64 gives 64 / 256 = 0.25, a quarter of packets lost.
        /// </summary>
        public UInt16 fractionLost;         //数据包的丢失率 (RTCP)  8bits  already Odivide (<< 8) 必需除以256才能得到实际的丢失率，近似于整数
        /// <summary>
        /// Pack = 1 places this at offset 2 right after the UInt16, giving 34 bytes for the whole
        /// struct.
        /// </summary>
        public UInt32 cumulativeLost;       //丢包数 (RTCP) 24bits
        public UInt32 extendedMax;          //收到的最高序列号(RTCP) 32bits 
        public UInt32 jitterSamples;        //包到达抖动，采样单位（RTCP） 单位为32bits  
        public Int32 rttMs;                 //平均往返时间（ms）测量SR报告块 到达时间的延迟 
        /// <summary>
        /// UInt32 counters wrap after 4294967295.
        /// </summary>
        public UInt32 bytesSent;            //字节发送总数 (sender) 
        public UInt32 packetsSent;          //包发送总数(sender)  
        public UInt32 bytesReceived;        //接收的字节总数（receiver）
        public UInt32 packetsReceived;      //接收的数据包数量(receiver)  
    };
    #endregion
    #region 话音回拨
    /*****************回拨回调参数*****************/
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct ECCallBackInfo
    {
        /// <summary>
        /// Four ANSI buffers make 64 + 64 + 20 + 20 = 168 bytes; display numbers keep at most 19
        /// characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string caller;               /** 主叫号码 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string called;               /** 被叫号码 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string callerDisplay;        /** 主叫呼叫中心模式显示号码 */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string calledDisplay;        /** 被叫呼叫中心模式显示号码 */
        
    };
    #endregion
    #region for audio config
    public enum ECCallType
    {
        /// <summary>
        /// Explicit values fix the integers regardless of order.
        /// </summary>
        VOICE_CALL    = 0,            //语音通话
        VIDEO_CALL    = 1,            //视频通话
        VOICE_CALL_LANDING = 2        //国际呼回(三方)
    };

    public enum ECCallDirect
    {
        EOutgoing   =0,
        EIncoming =1,
    };
    public enum ECAudio
    {
        /// <summary>
        /// Each value selects one audio processing kind, matching the agc, echo and
        /// noise-suppression enums above.
        /// </summary>
        AUDIO_AGC       = 0,
        AUDIO_EC        = 1,
        AUDIO_NS        = 2
    };

    public enum ECEnvType
    {
        EnvType_Produce = 0, //产品环境
        EnvType_Sandbox = 1  //开发环境
    };
    #endregion
    #region for screen share
    /*
     * share windows information
     */
    public struct ECShareWindowInfo
    {
        /// <summary>
        /// No StructLayout attribute, so the C# default sequential layout applies: the 64-bit id at
        /// offset 0, the 512-byte title at 8, 520 bytes in total.
        /// </summary>
        public long id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public byte[] title;
    };
    #endregion
}
