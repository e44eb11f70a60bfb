using System;
using System.Runtime.InteropServices;


namespace JalnoTra
{
    /// <summary>
    /// 日志回调
    /// </summary>
    /// <param name="logInfo">日志字符串</param>
    public delegate void onLogInfo(string logInfo);

    /// <summary>
    /// 登出
    /// </summary>
    /// <param name="reason">登出原因</param>
    public delegate void onLogOut(Int32 reason);

    /// <summary>
    ///  连接状态改变回调函数
    /// </summary>
    /// <param name="state">连接状态</param>
    public delegate void onConnectState(ECConnectState state);

    /// <summary>
    /// 设置个人信息
    /// </summary>
    /// <param name="info">个人信息</param>
    public delegate void onSetPersonInfo(ECPersonInfo info);

    

    /// <summary>
    /// 获取个人信息
    /// </summary>
    /// <param name="info">个人详细信息</param>
    /// <param name="state">个人状态</param>
    public delegate void onGetPersonInfo(ECPersonInfo info, ECPersonState state);

    /// <summary>
    /// 获取账户状态
    /// </summary>
    /// <param name="state">账户状态</param>
    /// <param name="reason">失败原因</param>
    public delegate void onGetUserState(string userName, ECPersonState state, int reason);

    /// <summary>
    /// 广播个人在线状态改变
    /// </summary>
    /// <param name="state">个人状态信息</param>
    public delegate void onPublishPresence(ECPersonState state);

    /// <summary>
    ///  接受到好友上线通知
    /// </summary>
    /// <param name="state">人员状态</param>
    public delegate void onReceiveFriendsPublishPresence(ECPersonState state);

    /// <summary>
    /// 获取SDK当前版本信息
    /// </summary>
    /// <param name="softVersion">版本号信息</param>
    /// <param name="updateMode">更新类型</param>
    /// <param name="updateDesc">更新描述</param>
    public delegate void onSoftVersion(string softVersion, int updateMode, IntPtr updateDesc);

    /// <summary>
    /// 多端登录出现的在线设备状态信息
    /// </summary>
    /// <param name="stateArryPtr">设备状态信息（类型为IntPtr,在回调内的转需要先转成ECPersonState结构体再读取数据，否则会读取脏数据）</param>
    /// <param name="arrLen">数据长度</param>
    /// <param name="reason">失败原因</param>
    public delegate void onGetOnlineMultiDevice(IntPtr stateArryPtr, int arrLen, int reason);

    /// <summary>
    /// 多端登录下接受到其他设备的状态上下线通知
    /// </summary>
    /// <param name="newState">上线设备状态信息</param>
    public delegate void onReceiveMultiDeviceState(ECPersonState newState);

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ECGeneralCallBackInterface
    {
        public onLogInfo pfonLogInfo;
        public onLogOut pfonLogOut;
        public onConnectState pfonConnectState;
        public onSetPersonInfo pfonSetPersonInfo;
        public onGetPersonInfo pfonGetPersonInfo;
        public onGetUserState pfonGetUserState;
        public onPublishPresence pfonPublishPresence;
        public onReceiveFriendsPublishPresence pfonReceiveFriendsPublishPresence;
        public onSoftVersion pfonSoftVersion;
        public onGetOnlineMultiDevice pfonGetOnlineMultiDevice;
        public onReceiveMultiDeviceState pfonReceiveMultiDeviceState;
    };
}
