/*
 * Extends partial class NativeVoipMethods with three public fields for call-related handlers.
 */
namespace JalnoTra
{
    //媒体服务类，接口调用方法类，所有接口调用得通过NativeInterfaces这个类使用
    partial class NativeVoipMethods
    {
        //SDK回调函数
        public onMakeCallBack callbackDelegate;

        public onCallIncoming incomingDelegate;
        public onCallEvents eventsDelegate;
    };
}
