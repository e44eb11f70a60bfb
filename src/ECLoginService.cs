using System;
using System.Runtime.InteropServices;

namespace JalnoTra
{
    #region 登录信息
    /// <summary>
    /// 登录信息
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ECLoginInfo
    {
        /// <summary>
        /// 登录验证方式
        /// </summary>
        public LoginAuthType authType;

        /// <summary>
        /// 登录账号
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String username;

        /// <summary>
        /// 登录密码
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String userPassword;
        
        /// <summary>
        /// 云通讯平台控制台主账号对应的应用ID
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String appKey;
        
        /// <summary>
        /// 令牌
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String appToken;
        
        /// <summary>
        /// 时间戳
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String timestamp;
        
        /// <summary>
        /// md5
        /// </summary>
        [MarshalAs(UnmanagedType.LPStr)]
        public String MD5Token;
    };
  #endregion
}
