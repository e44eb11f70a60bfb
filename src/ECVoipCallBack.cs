using System;
using System.Runtime.InteropServices;

namespace JalnoTra
{
    /**
     *  呼叫即回回调函数定义
     *  matchKey用于主线程同步，同意拨打或拒绝拨打时的UI线程交互 
     */
    public delegate void onMakeCallBack(uint matchKey, int reason, IntPtr vpInfo);

    /**
     * 呼叫来电回调函数
     */
    public delegate void onCallIncoming(IntPtr pComing);

    /**
     * 呼叫事件回调函数
     */
    public delegate void onCallEvents(Int32 reason, IntPtr hPtr);

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ECVoipCallBackInterface
    {
        public onCallIncoming pfonCallIncoming;
        public onCallEvents pfnonCallEvents;
        public onMakeCallBack pfonMakeCallBack;
    };
}
