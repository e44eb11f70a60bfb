/*
 * Declares the value sets and native layouts used to talk to the calling SDK: login modes, call
 * event codes, log levels and one shared error/reason code set. ECVoIPComingInfo and
 * ECVoipCallBackInterface are sequential with Pack = 1, so field order and SizeConst values alone
 * fix each byte offset the native side reads or writes. Nothing may be reordered, inserted or
 * resized without changing that layout. The enums carry explicit numbers, so an int from a
 * callback can be cast straight to them.
 */
using System.Runtime.InteropServices;

namespace JalnoTra
{
    /// <summary>
    /// 登录鉴权方式
    /// </summary>
    public enum LoginAuthType
    {
        /// <summary>
        /// Values are explicit and 2 is skipped, so casting an int 2 gives an unnamed LoginAuthType
        /// rather than an error.
        /// </summary>
        LoginAuthType_NormalAuth = 1,              //普通鉴权方式
        LoginAuthType_PasswordAuth = 3,                 //无验证码登录方式（需要购买该功能）
        LoginAuthType_MD5TokenAuth = 4,               //自定义密码加密方式
        LoginAuthType_PasswordAuth_Temporary = 5      //临时密码鉴权方式
    }

    /// <summary>
    /// 用于语音呼叫的结构体
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECVoIPComingInfo
    {
        /// <summary>
        /// 呼叫类型
        /// </summary>
        public int callType;
        /// <summary>
        /// 呼叫CallId
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string callid;
        /// <summary>
        /// 主叫号码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string caller;
        /// <summary>
        /// 用户昵称
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] nickname;
        /// <summary>
        /// 被叫号码
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string display;
    }

    /// <summary>
    /// VoIP呼叫事件
    /// </summary>
    public enum ECVoipEventCode
    {
        /// <summary>
        /// Members 0 through 5 are contiguous, so any int in that range casts to a named event;
        /// VEUnknown at -1 is the only member outside it, and other ints cast to unnamed values.
        /// </summary>
        VEUnknown = -1,
        VECallProceeding = 0,
        VECallAlerting = 1,
        VECallFailed = 2,
        VECallAnswered = 3,
        VECallReleased = 4,
        VECallEnd = 5
    }

    /// <summary>
    /// 日志级别
    /// </summary>
    public enum EClogLevel
    {
        /// <summary>
        /// The numbers have gaps (8, 9 and 16 to 98), so a cast from any of those yields a level
        /// with no name and no ToString label beyond the digits.
        /// </summary>
        EC_LOG_LEVEL_ERR = 5,
        EC_LOG_LEVEL_INFO = 6,
        EC_LOG_LEVEL_DEBUG = 7,
        EC_LOG_LEVEL_LAYER_ERR = 10,
        EC_LOG_LEVEL_LAYER_INFO = 11,
        EC_LOG_LEVEL_LAYER_DEBUG = 12,
        EC_LOG_LEVEL_LAYER_MEDIA_ERR = 13,
        EC_LOG_LEVEL_LAYER_MEDIA_INFO = 14,
        EC_LOG_LEVEL_LAYER_MEDIA_DEBUG = 15,
        EC_LOG_LEVEL_END = 99
    }

    /// <summary>
    /// 错误码
    /// </summary>
    public enum ERRS
    {
        /// <summary>
        /// One enum holds both outcome codes and call reasons. 200 is the only success value.
        /// Errors fall in bands by leading digits, for example 1700xx for service arguments, 1702xx
        /// for recording and playback, and 1710xx for SDK state, so a range check can sort a code
        /// by area.
        /// </summary>
        EC_Request_Success = 200,
        ERR_SERVICE_CONTEN_TOO_LONG = 170001,
        ERR_SERVICE_PARAMETER = 170003,
        ERR_SERVICE_CALLBACK_QUEUE_EMPTY = 170004,
        ERR_SERVICE_OTHER_VOIP_CALL = 170486,
        ERR_SERVICE_NULL = 170010,
        ERR_SERVICE_POINTER_NULL = 170011,
        ERR_SERVICE_EMPTY_STRING = 170012,
        ERR_SERVICE_OPEN_FILE = 170013,
        ERR_SERVICE_MEMORY_ALLOCATION = 170014,
        ERR_GET_PARAM_NULL = 170098,
        ERR_CCPAPP_NULL = 170100,
        ERR_CCPAPP_XML = 170101,
        ERR_CCPAPP_QUEUE_EMPTY = 170102,
        ERR_RECORD_WAVE_IN_OPEN = 170200,
        ERR_RECORD_NO_MEMORY = 170201,
        ERR_RECORD_WAVE_IN_GET_POSITION = 170202,
        ERR_RECORD_TIME_BYTES = 170203,
        ERR_RECORD_CREATE_FILE = 170204,
        ERR_RECORD_WAVE_IN_RESET = 170205,
        ERR_RECORD_WAVE_IN_UN_PREPARE_HEADER = 170206,
        ERR_RECORD_GLOBAL_FREE = 170207,
        ERR_RECORD_WAVE_IN_CLOSE = 170208,
        ERR_PLAY_CREATE_FILE = 170209,
        ERR_PLAY_NOT_AMR_FILE = 170210,
        ERR_PLAY_WAVE_OUT_OPEN = 170211,
        ERR_PLAY_WAVE_OUT_PREPARE_HEADER = 170212,
        ERR_PLAY_GLOBAL_FREE = 170213,
        ERR_RECORD_IS_RECORDING = 170214,
        ERR_PLAY_IS_PLAYING = 170215,
        ERR_RECORD_PLAY_NULL = 170216,
        ERR_PLAYER_CREATE_NULL = 170217,
        ERR_RECORD_FILE_EIXIST = 170218,
        /// <summary>
        /// Codes from 171000 upward come from the SDK core, networking, protobuf coding, file
        /// transfer and TCP keepalive layers rather than from local argument checks.
        /// </summary>
        ERR_SDK_ALREADY_INIT = 171000,
        ERR_NO_MEMORY = 171001,
        ERR_INVALID_CALL_BACK_INTERFACE = 171002,
        ERR_SDK_UN_INIT = 171003,
        ERR_NO_NETWORK = 171004,
        ERR_SERVICE_CORE_NULL = 171030,
        ERR_SERVICE_CORE_XML = 171031,
        ERR_SERVICE_CORE_MAX_RELOGIN_TIME_OUT = 171032,
        ERR_SERVICE_CORE_PROXY_ADDR_MAP_INSERT = 171033,
        ERR_SERVICE_CORE_PROXY_ADDR_MAP_EMPTY = 171034,
        ERR_SERVICE_CORE_XML_WRITE = 171035,
        ERR_SERVICE_CORE_COMPRESS = 171036,
        ERR_SERVICE_CORE_UNCOMPRESS = 171037,
        /// <summary>
        /// The 1711xx block covers protobuf encode and decode steps; each step has its own code, so
        /// the value tells which stage failed.
        /// </summary>
        ERR_PROTOBUF_CODER_NULL = 171100,
        ERR_PROTOBUF_CODER_ENCODE_SERRIALIZE = 171101,
        ERR_PROTOBUF_CODER_DECODE_READ_VARINT32 = 171102,
        ERR_PROTOBUF_CODER_DECODE_MERGE = 171103,
        ERR_PROTOBUF_CODER_DECODE_CONSUMED = 171104,
        ERR_EC_SERVICE_MANAGE_NULL = 171130,
        ERR_EC_SERVICE_MANAGE_QUEUE_EMPTY = 171131,
        ERR_EC_SERVICE_MANAGE_CODER = 171132,
        ERR_EC_SERVICE_MANAGE_MD5 = 171133,
        ERR_EC_SERVICE_MANAGE_TIME_OUT_CHECK_INFO_MAP_INSERT = 171134,
        ERR_EC_SERVICE_MANAGE_TIME_OUT_CHECK_INFO_MAP_FIND = 171135,
        ERR_EC_SERVICE_MANAGE_TIME_OUT_ACK = 171136,
        ERR_EC_SERVICE_MANAGE_TIME_OUT_RESPONSE = 171137,
        ERR_EC_SERVICE_MANAGE_VERIFY_TYPE_BY_TCP_MSDID = 171138,
        ERR_EC_SERVICE_MANAGE_SOCKET_SEND = 171139,
        ERR_EC_SERVICE_MANAGE_SOCKET_RESEND = 171140,
        ERR_EC_SERVICE_MANAGE_SOCKET_RECEIVING_RECONNECT = 171141,
        ERR_EC_SERVICE_MANAGE_MSG_CONTENT_COMPRESS_UNCOMPRESS = 171142,
        ERR_EC_SERVICE_MANAGE_SOCKET_RECEIVING_LOGIN_AGAIN = 171143,
        /// <summary>
        /// The 17125x and 17126x codes describe HTTP file transfer, including range offsets and
        /// lengths that fall outside the file.
        /// </summary>
        ERR_FILE_NULL = 171250,
        ERR_FILE_SYN_HTTP_REQUEST = 171251,
        ERR_FILE_SYN_HTTP_STATAUS_CODE = 171252,
        ERR_FILE_JSON_PARSE = 171253,
        ERR_FILE_MD5 = 171254,
        ERR_FILE_MEDIA_THREAD_INFO_MAP_INSERT = 171255,
        ERR_FILE_MEDIA_THREAD_INFO_MAP_FIND = 171256,
        ERR_FILE_CREATE_FILE = 171257,
        ERR_FILE_ENCODE_HTTP = 171258,
        ERR_FILE_CANCEL_UP_OR_DOWN_NOW = 171259,
        ERR_FILE_SEND_WSAECONNRESET = 171260,
        ERR_FILE_BODY_NULL = 171261,
        ERR_FILE_HEAD_LARGE = 171262,
        ERR_FILE_RECV_NULL = 171263,
        ERR_FILE_RECV_BLOCK = 171264,
        ERR_FILE_RANGE_OUT_FILE_LENTH = 171265,
        ERR_FILE_RANGE_OUT_FILE_OFFSET = 171266,
        ERR_FILE_MULTIPLEX_HTTP_CLIENT_MAP_INSERT = 171267,
        ERR_FILE_MULTIPLEX_HTTP_CLIENT_MAP_FIND = 171268,
        ERR_EC_FILE_CLIENT_DISCONNECT = 171269,
        /// <summary>
        /// The 1713xx block is split between the keepalive path (171300 to 171303) and message send
        /// and read over TCP (171304 to 171309).
        /// </summary>
        ERR_TCP_KEEPALIVE_COUNT = 171300,
        ERR_TCP_KEEPALIVE_SELECT = 171301,
        ERR_TCP_KEEPALIVE_SEND = 171302,
        ERR_TCP_KEEPALIVE_SOCKET_NULL = 171303,
        ERR_TCP_SENDMESSAGE_CONNECT = 171304,
        ERR_TCP_SENDMESSAGE_FIND_SOCKET = 171305,
        ERR_TCP_SENDMESSAGE_SEND = 171306,
        ERR_TCP_READESSAGE_RECV = 171307,
        ERR_TCP_READESSAGE_SELECT = 171308,
        ERR_TCP_READESSAGE_PROTOBUF_HEAD = 171309,
        /// <summary>
        /// ReasonNone at 0 and the 1754xx and 1756xx values are call outcomes, not SDK faults.
        /// Because they share this enum, an Int32 reason from a call callback can be cast here and
        /// compared by name.
        /// </summary>
        ReasonNone = 0,
        ReasonDeclined = 175603,
        ReasonCallMissed = 175480,
        ReasonBusy = 175486
    }

    #region CCP相关回调
    /// <summary>
    /// 注册回调接口
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ECVoipCallBackInterface
    {

        /// <summary>
        /// Each delegate field marshals as a function pointer in declaration order, so this first
        /// field occupies the first native slot. Whoever fills the struct must keep the delegate
        /// objects referenced for as long as native code may call them, since the pointers alone do
        /// not keep them from being collected.
        /// </summary>
        public onCallEvents pfnonCallEvents;

        /// <summary>
        /// 外呼失败回调
        /// </summary>
        public onMakeCallBack pfonMakeCallBack;

        /// <summary>
        /// 呼入回调
        /// </summary>
        public onCallIncoming pfonCallIncoming;

        /// <summary>
        /// Dtmf回调
        /// </summary>
        public onDtmfReceived pfonDtmfReceived;

        /// <summary>
        /// The request and response delegates have the same signature but are distinct types, so
        /// the compiler will not let one slot be assigned the other's handler; the video argument
        /// arrives as an Int32, not a bool.
        /// </summary>
        public onSwitchCallMediaTypeRequest pfonSwitchCallMediaTypeRequest;

        /// <summary>
        /// Must stay directly after the request slot, because any swap or insertion here moves
        /// every later pointer, including pfonRemoteVideoRatio.
        /// </summary>
        public onSwitchCallMediaTypeResponse pfonSwitchCallMediaTypeResponse;

        //远端视频宽高变化通知。适用于呼叫，会议，对讲
        public onRemoteVideoRatio pfonRemoteVideoRatio;

    }

    #endregion

}
