namespace JalnoTra
{
    /// <summary>
    /// Success and failure of the connection arrive as separate methods.
    /// </summary>
    public interface ILoginInterface
    {
        /// <summary>
        /// SDK与服务器连接成功回调
        /// </summary>
        void onConnected();
        /// <summary>
        /// SDK与服务器连接错误回调
        /// </summary>
        /// <param name="reason">错误状态码</param>
        void onConnectError(ECConnectState reason);
    }
}
