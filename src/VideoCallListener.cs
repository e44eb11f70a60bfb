/*
 * Receives login and VoIP callbacks from SDK threads and moves each one onto the UI thread through
 * BeginInvoke on a hidden control. Callback values travel as BeginInvoke arguments and are cast
 * back inside the delegates. The shared videoForm field is set on connect when a callee was given,
 * or on an incoming call. Later status, failure and remote-size callbacks reach it only while it
 * exists and is not disposed.
 */
using JalnoTra.Until;
using System;
using System.Windows.Forms;

namespace JalnoTra
{
    /**
     * 登录和VoIP呼叫回调的处理，SDK线程的回调转到UI线程执行
     */
    class VideoCallListener : ILoginInterface, IVoIPCallInterface
    {
        //UI线程上的控件，用于BeginInvoke
        private Control uiControl = new Control();
        //登录成功后呼叫的账号，为null时只等待来电
        private string called;
        private string patientName;

        public VideoDialogForm videoForm = null;

        public VideoCallListener(string called, string patientName)
        {
            this.called = called;
            this.patientName = patientName;
            // Forces a window handle on the constructing thread; BeginInvoke throws
            // InvalidOperationException on a control without a handle.
            uiControl.CreateControl();
        }

        //视频窗口存在且未释放
        private bool isVideoFormOpen()
        {
            // The IsDisposed check covers a form that has been closed, because closing a form
            // opened with Show disposes it.
            return videoForm != null && !videoForm.IsDisposed;
        }

        //打开视频通话窗口，videoCallType为0是主叫，1是被叫
        private void showVideoForm(string called, string callid, int videoCallType)
        {
            // Overwrites the field without closing any earlier form.
            videoForm = new VideoDialogForm();
            videoForm.called = called;
            videoForm.callid = callid;
            videoForm.videoCallType = videoCallType;
            videoForm.Show();
        }

        public void onConnected()
        {
            // With no callee, nothing opens and the app just waits for an incoming call.
            uiControl.BeginInvoke(new NoParamsDelegate(() =>
            {
                if (called != null)
                {
                    Contast.PTNTNAME = patientName;
                    showVideoForm(called, null, 0);
                }
            }));
        }

        public void onConnectError(ECConnectState reason)
        {
            uiControl.BeginInvoke(new OneObjectParamsDelegate((state) =>
            {
                ECConnectState connectState = (ECConnectState)state;
                MessageBox.Show("连接服务器失败，code=" + connectState.code + ";reason=" + connectState.reason);
                // Ends the message loop that Program started.
                Application.Exit();
            }), reason);
        }

        public void onIncomingCallReceived(Int32 callType, string callid, string caller, string nickName)
        {
            uiControl.BeginInvoke(new TwoObjectParamsDelegate((id, name) =>
            {
                // The caller's nickname is used as the patient name.
                Contast.PTNTNAME = (string)name;
                showVideoForm(null, (string)id, 1);
            }), callid, nickName);
        }

        public void onVoIPCallStatus(ECVoipEventCode status, string callid)
        {
            uiControl.BeginInvoke(new TwoObjectParamsDelegate((code, id) =>
            {
                if (isVideoFormOpen())
                {
                    // Status events that arrive with no open form are dropped.
                    videoForm.updateVoIPCallStatus((ECVoipEventCode)code, (string)id);
                }
            }), status, callid);
        }

        public void onMakeCallFailed(string callid, Int32 reason)
        {
            uiControl.BeginInvoke(new TwoObjectParamsDelegate((id, code) =>
            {
                if (isVideoFormOpen())
                {
                    // If reason matches no named ERRS member, ToString yields the number as text.
                    videoForm.onMakecallFailed((string)id, (int)code, ((ERRS)code).ToString());
                }
            }), callid, reason);
        }

        public void onCallBack(int reason, ECCallBackInfo data)
        {
            // Runs directly on the SDK thread and only logs.
            Console.WriteLine("[呼叫即回] reason=" + reason + ";caller=" + data.caller + ";called=" + data.called);
        }

        public void onRemoteVideoRatio(string CallidOrConferenceId, int width, int height, bool isVideoConference, string voipId)
        {
            // Width and height are boxed ints and are unboxed back to int inside the delegate.
            uiControl.BeginInvoke(new ThreeObjectParamsDelegate((id, w, h) =>
            {
                if (isVideoFormOpen())
                {
                    videoForm.updateRemotePanelSize((string)id, (int)w, (int)h);
                }
            }), CallidOrConferenceId, width, height);
        }
    }
}
