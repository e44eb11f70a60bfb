namespace JalnoTra
{
    /// <summary>
    /// 视频会议相关的回调
    /// </summary>
    public interface IVideoConferenceInterface
    {
        /// <summary>
        /// 枚举会议成员状态
        /// </summary>
        /// <param name="reason">状态方法请求，状态码，大于200成功，其它失败</param>
        /// <param name="conferenceId">会议ID</param>
        void onVideoConferenceState(int reason, string conferenceId);

        /// <summary>
        /// 管理者删除会议成员回调通知
        /// </summary>
        /// <param name="reason">状态码，大于200成功，其它失败</param>
        /// <param name="conferenceId">会议ID</param>
        /// <param name="member">删除的成员</param>
        void onVideoConferenceRemoveMember(int reason, string conferenceId, string member);

        /// <summary>
        /// 管理者解散会议回调通知
        /// </summary>
        /// <param name="reason">状态码，大于200成功，其它失败</param>
        /// <param name="conferenceId">会议ID</param>
        void onVideoConferenceDismiss(int reason, string conferenceId);

        /// <summary>
        /// 视频会议成员发布音频通知
        /// </summary>
        /// <param name="reason">状态码，大于200成功，其它失败</param>
        /// <param name="conferenceId">会议ID</param>
        /// <param name="isPublish">是否发布</param>
        void onVideoConferencePublishVideo(int reason, string conferenceId, bool isPublish);

        /// <summary>
        /// 收到会议成员申请发布音频通知
        /// </summary>
        /// <param name="reason">请求申请状态码</param>
        /// <param name="conferenceId">会议ID</param>
        /// <param name="member">会议成员手机号码</param>
        void onVideoConferenceRequestVideo(int reason, string conferenceId, string member);

        /// <summary>
        /// 收到会议成员取消发布申请通知
        /// </summary>
        /// <param name="reason">请求申请状态码</param>
        /// <param name="conferenceId">会议ID</param>
        /// <param name="member">会议成员手机号码</param>
        void onVideoConferenceCancelVideo(int reason, string conferenceId, string member);
    };
}
