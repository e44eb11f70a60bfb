/*
 * Carries the details of an available update: title, update level, version number and name,
 * download address, change log and tips. Every property is a plain string, including isMustUpdate
 * and versionCode, so callers parse or compare them themselves.
 */
namespace JalnoTra.Bean
{
    class VersionData
    {
        //标题 
        public string Name
        {
            get;
            set;
        }
        //是否强制升级0:不升级 1:提示升级 2:强制升级
        public string isMustUpdate
        {
            get;
            set;
        }
        //版本号
        public string versionCode
        {
            get;
            set;
        }
        //版本号英文
        public string versionName
        {
            get;
            set;
        }
        //软件地址
        public string apkUrl
        {
            get;
            set;
        }
        //更新日志
        public string changeLog
        {
            get;
            set;
        }
        //提示信息
        public string updateTips
        {
            get;
            set;
        }
    }
}
