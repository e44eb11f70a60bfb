using System;

namespace JalnoTra
{
    #region VoIP语音呼叫的相关回调接口
    /// <summary>
    /// 用于返回语音呼叫相关的回调接口
    /// </summary>
    public interface IVoIPCallInterface
    {
        /// <summary>
        /// IP网络电话（VoIP）呼叫状态和事件通知
        /// </summary>
        /// <param name="status">状态码</param>
        /// <param name="callid">状态信息对象</param>
        void onVoIPCallStatus(ECVoipEventCode status, string callid);

        /// <summary>
        /// 通话呼入处理函数
        /// </summary>
        /// <param name="callType">呼叫类型</param>
        /// <param name="callid">呼叫唯一标识</param>
        /// <param name="caller">来电号码</param>
        /// <param name="nickName">来电显示昵称</param>
        void onIncomingCallReceived(Int32 callType, string callid, string caller, string nickName);

        /// <summary>
        /// 通话呼出发送失败处理函数
        /// </summary>
        /// <param name="callid">呼叫唯一标识</param>
        /// <param name="reason">呼叫失败原因值</param>
        void onMakeCallFailed(string callid, Int32 reason);


        /// <summary>
        /// reason is a plain int here, while onVoIPCallStatus receives an ECVoipEventCode. Compare
        /// it with ERRS values by casting. Both this method and onMakeCallFailed receive failure
        /// reason values.
        /// </summary>
        void onCallBack(int reason, ECCallBackInfo data);

        /// <summary>
        /// 远端视频宽高变化通知。适用于呼叫，会议，对讲
        /// </summary>
        /// <param name="CallidOrConferenceId">呼叫ID或会议ID</param>
        void onRemoteVideoRatio(string CallidOrConferenceId, int width, int height, bool isVideoConference, string voipId);
    }
    #endregion
}
