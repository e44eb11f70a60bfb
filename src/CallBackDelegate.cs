using System;
using System.Runtime.InteropServices;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JalnoTra
{
    #region CCP相关回调
    /// <summary>
    /// 错误事件回调
    /// </summary>
    /// <param name="reason">错误原因值或错误码</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onLogOut(int reason);

    /// <summary>
    /// 连接状态通知
    /// </summary>
    /// <param name="state">连接服务器结果</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onConnectState(ECConnectState state);



    /// <summary>
    /// 日志回调
    /// </summary>
    /// <param name="loginfo">日志信息</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onLogInfo(string loginfo);

    /// <summary>
    /// SDK版本更新通知（向第三方APP返回当前SDK开发者平台配置的一个自动更新策略）
    /// </summary>

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onSoftVersion(string softVersion, int updateMode, System.IntPtr updateDesc);




    #endregion

    #region 传递对象和数组

    /// <summary>
    /// These four delegates have no UnmanagedFunctionPointer attribute. If one is marshalled to
    /// native code it uses the platform default convention (StdCall on 32-bit Windows), not the
    /// Cdecl that every native callback in this file declares, so keep them for managed dispatch
    /// only.
    /// </summary>
    public delegate void NoParamsDelegate();

    /// <summary>
    /// The parameter is object, so a value-type argument is boxed. The handler must cast it back to
    /// the exact type, or the cast throws InvalidCastException.
    /// </summary>
    public delegate void OneObjectParamsDelegate(object param);

    /// <summary>
    /// The parameters are positional and untyped. Sender and handler must agree on the order and
    /// type of each one, because the compiler checks neither.
    /// </summary>
    public delegate void TwoObjectParamsDelegate(object param1, object param2);

    public delegate void ThreeObjectParamsDelegate(object param1, object param2, object param3);

    #endregion


    #region IP网络呼叫的相关回调


    /// <summary>
    /// IP网络电话（VoIP）呼叫状态和事件通知
    /// </summary>
    /// <param name="reason">事件原因</param>
    /// <param name="call">状态信息对象</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onCallEvents(Int32 reason, IntPtr call);

    /// <summary>
    /// IP网络电话（VoIP）来电请求通知
    /// </summary>
    /// <param name="pComing">来电信息，参考结构体VoIPComing</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onCallIncoming(IntPtr pComing);

    /// <summary>
    /// callback_DTMF IP网络电话（VoIP）对端发送DTMF事件
    /// </summary>
    /// <param name="callId">通话唯一标识，匹配通话的关键标识</param>
    /// <param name="dtmf">DTMF值</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onDtmfReceived(string callId, Char dtmf);

    /// <summary>
    /// IP网络电话（VoIP）呼出来电失败通知
    /// </summary>
    /// <param name="matchKey">呼叫唯一标识</param>
    /// <param name="reason">呼叫失败原因值</param>
    /// <param name="pInfo">参考ECCallBackInfo结构体说明</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onMakeCallBack(uint matchKey, Int32 reason, IntPtr /*ECCallBackInfo*/ pInfo);

    #endregion

    #region 视频会议回调

    /// <summary>
    /// 远端视频宽高变化通知。适用于呼叫，会议，对讲
    /// </summary>
    /// <param name="CallidOrConferenceId">呼叫ID或会议ID</param>
    /// <param name="width">视频宽度</param>
    /// <param name="height">视频高度</param>
    /// <param name="type">类型</param>
    /// <param name="member">成员</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onRemoteVideoRatio(string CallidOrConferenceId, int width, int height, int type,string member);

    /// <summary>
    /// Cdecl must match the native caller, or the stack is corrupted on 32-bit builds. Any instance
    /// handed to native code must stay referenced from managed code for as long as the SDK may call
    /// it. Otherwise the garbage collector can reclaim it and the next native call crashes. video
    /// arrives as a raw Int32, not a bool.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onSwitchCallMediaTypeRequest(string callId, Int32 video);


    /// <summary>
    /// This has the same signature as the request callback but is a distinct type. Each one fills
    /// its own slot in the callback table, and they cannot be assigned to each other.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onSwitchCallMediaTypeResponse(string callId, Int32 video);
    #endregion

    #region 获取推送状态回调

    /// <summary>
    /// 请求指定的好友列表的在线状态（最大限制100个）
    /// </summary>
    /// <param name="matchKey">请求序列号，唯一标识</param>
    /// <param name="reason">状态码，大于200成功，其它失败</param>
    /// <param name="count">请求状态集合元素个数</param>
    /// <param name="pState">参考结构体ECPersonState说明</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onGetUserState(UInt32 matchKey, Int32 reason, Int32 count, IntPtr pState);


    /// <summary>
    /// 接收被订阅的多终端状态通知
    /// </summary>
    /// <param name="count">接收的在线状态集合元素个数</param>
    /// <param name="pMultiDeviceStateArr">多终端状态结构对象数组指针</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onReceiveMultiDeviceState(Int32 count, IntPtr pMultiDeviceStateArr);

    /// <summary>
    /// 请求指定的好友列表的在线状态（最大限制100个）
    /// </summary>
    /// <param name="matchKey">请求序列号，唯一标识</param>
    /// <param name="reason">状态码，大于200成功，其它失败</param>
    /// <param name="count">请求状态集合元素个数</param>
    /// <param name="pMultiDeviceStateArr">参考结构体ECMultiDeviceState说明</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onGetOnlineMultiDevice(UInt32 matchKey, Int32 reason, Int32 count, IntPtr pMultiDeviceStateArr);


    #endregion

    #region 通用设置的相关回调

    /// <summary>
    /// 设置用户个性化信息
    /// </summary>
    /// <param name="matchKey">设置序列号，唯一标识</param>
    /// <param name="reason">状态码，大于200成功，其它失败</param>
    /// <param name="version">版本编号（只有成功情况下有效）</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onSetPersonInfo(UInt32 matchKey, Int32 reason, UInt64 version);

    /// <summary>
    /// 获取用户个性化信息
    /// </summary>
    /// <param name="matchKey">获取序列号，唯一标识</param>
    /// <param name="reason">状态码，大于200成功，其它失败</param>
    /// <param name="pPersonInfo">用户个性化信息对象指针（只有成功情况下有效）</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onGetPersonInfo(UInt32 matchKey, Int32 reason, IntPtr /*ECPersonInfo*/ pPersonInfo);

    /// <summary>
    /// 发布在线状态回调通知
    /// </summary>
    /// <param name="matchKey">申请序列号，唯一标识</param>
    /// <param name="reason">状态码，大于200成功，其它失败</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onPublishPresence(UInt32 matchKey, Int32 reason);

    /// <summary>
    /// 接收被订阅的好友（最大限制100个）在线状态通知
    /// </summary>
    /// <param name="count">接收的在线状态集合元素个数</param>
    /// <param name="pStateArr">在线状态结构对象数组指针</param>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void onReceiveFriendsPublishPresence(Int32 count, IntPtr pStateArr);

    #endregion
}
