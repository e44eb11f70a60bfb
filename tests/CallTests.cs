/*
 * Drives the call client end to end. Every test here shares one SdkFixture, which runs a local
 * server, a UI thread and the signed-in doctor account, and starts other accounts as separate
 * program processes that call in or get called. Helpers find controls by name and raise their
 * protected On* methods on the UI thread, so clicks and mouse moves go through the form's own
 * handlers. Results are checked by polling, with SdkFixture.waitFor, both the form's controls and
 * the sdk log each account writes. CYDEVEXCall.instance is one object used by all tests, so a test
 * that replaces its config puts the old one back in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace JalnoTra.Tests
{
    /// <summary>
    /// The "sdk" collection gives every test in this class the same SdkFixture instance, created
    /// before the first test and disposed after the last.
    /// </summary>
    [Collection("sdk")]
    public class CallTests
    {
        private readonly SdkFixture fx;

        public CallTests(SdkFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>
        /// Searches the whole control tree, so nested controls are found too; indexing [0] throws
        /// IndexOutOfRangeException when no control has that name.
        /// </summary>
        private static Control find(Form form, string name)
        {
            return form.Controls.Find(name, true)[0];
        }

        //调用控件的受保护事件方法，如OnClick，与用户操作走同一事件
        private static void raise(Control control, string method, EventArgs e)
        {
            // The method is looked up on typeof(Control) to get the base declaration, and Invoke
            // still dispatches virtually to any override on the runtime type.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        //在UI线程上点击窗口中的控件
        private void click(Form form, string name)
        {
            // The lookup and the raise run inside one UI-thread call because the controls must be
            // touched on the thread that created them.
            fx.ui(() => raise(find(form, name), "OnClick", EventArgs.Empty));
        }

        /// <summary>
        /// Reads Text on the UI thread; used with waitFor to poll status labels until they change.
        /// </summary>
        private string text(VideoDialogForm form, string name)
        {
            return fx.ui(() => find(form, name).Text);
        }

        private VideoDialogForm waitForVideoForm(VideoCallListener listener)
        {
            // Each poll reads the listener's form and its Visible flag on the UI thread, and stops
            // once the listener has created a form that is visible.
            SdkFixture.waitFor(() => fx.ui(() => listener.videoForm != null && listener.videoForm.Visible));
            return listener.videoForm;
        }

        [Fact]
        public void SignInSelectsTheSmallestCaptureSizeAndCameraSelectionChecksTheIndex()
        {
            // The fixture's sign-in has already selected camera 0 at 320x240 and 15 fps, as the
            // doctor's sdk log records.
            Assert.True(CYDEVEXCall.instance.isLogin);
            Assert.Contains("SelectCamera 0 320x240 fps=15", SdkFixture.sdkLog(SdkFixture.account));

            List<ECCameraInfo> cameras = CYDEVEXCall.instance.getCameraInfo();
            Assert.Single(cameras);
            // The single camera reports three capabilities, so index 1 is accepted and 3 (one past
            // the last) returns nonzero; the log then shows the capability picked for index 1.
            Assert.Equal(3, cameras[0].capabilityCount);
            Assert.Equal(0, CYDEVEXCall.instance.selectCamera(0, 1, 25));
            Assert.NotEqual(0, CYDEVEXCall.instance.selectCamera(0, 3, 25));
            Assert.Contains("SelectCamera 0 1280x720 fps=25", SdkFixture.sdkLog(SdkFixture.account));
        }

        [Fact]
        public void SignInFailuresAreReported()
        {
            // A fresh AccountConfigInfo has read no keys, which LoginCYDEVEX reports with a
            // message instead of null; the shared config is restored even if the assertion fails.
            AccountConfigInfo configInfo = CYDEVEXCall.instance.configInfo;
            CYDEVEXCall.instance.configInfo = new AccountConfigInfo();
            try
            {
                Assert.Equal("配置信息不全，请检查配置文件", CYDEVEXCall.instance.LoginCYDEVEX());
            }
            finally
            {
                CYDEVEXCall.instance.configInfo = configInfo;
            }

            //端口上没有服务器
            List<string> lonely = fx.startProgram(SdkFixture.freePort(), "lonely");
            // freePort gives a port no server listens on, so the program started against it fails
            // to connect and logs the connect state with its reason.
            SdkFixture.waitForLine(lonely, "[CYDEVEXCall onConnectError]");
            Assert.Contains("onConnectState code=2 reason=171304", SdkFixture.sdkLog("lonely"));
        }

        [Fact]
        public void IncomingCallIsAcceptedRefusesASecondCallerBusyAndEndsOnHangUp()
        {
            // This listener has no callee, and the call in this test comes in from patient1.
            VideoCallListener listener = fx.listen(null, null);
            fx.startProgram(fx.port, "patient1", SdkFixture.account);
            VideoDialogForm form = waitForVideoForm(listener);
            Assert.Equal("来自patient1的视频电话", text(form, "info_label"));
            Assert.True(fx.ui(() => find(form, "pictureBox2").Visible));

            // pictureBox2 accepts the call: the label switches to the duration text and the button
            // hides. Integer arithmetic gives 320*523/240 = 167360/240 = 697 for the panel width
            // checked after the caller's log entry.
            click(form, "pictureBox2");
            SdkFixture.waitFor(() => text(form, "label2") == "通话时长: ");
            Assert.False(fx.ui(() => find(form, "pictureBox2").Visible));
            SdkFixture.waitFor(() => SdkFixture.sdkLog("patient1").Contains("onCallEvents event=3"));
            //对方的采集分辨率为320x240，远端视频面板按比例调整宽度
            SdkFixture.waitFor(() => fx.ui(() => find(form, "remotevideo_panel").Width) == 320 * 523 / 240);

            // A second caller while the doctor is in a call gets a failed make-call with a reason
            // in its log, and the open call window stays undisposed.
            List<string> third = fx.startProgram(fx.port, "patient2", SdkFixture.account);
            SdkFixture.waitForLine(third, "[CYDEVEXCall onMakeCallFailed]");
            Assert.Contains("onCallEvents event=2 reason=175486", SdkFixture.sdkLog("patient2"));
            Assert.False(form.IsDisposed);

            // pictureBox3 hangs up; the form is already disposed when the click returns, while the
            // caller's end event and the cleared callingCallid arrive later and are polled.
            click(form, "pictureBox3");
            Assert.True(form.IsDisposed);
            SdkFixture.waitFor(() => SdkFixture.sdkLog("patient1").Contains("onCallEvents event=4 reason=0"));
            SdkFixture.waitFor(() => CYDEVEXCall.instance.callingCallid == null);

            //通话中关闭窗口：通话释放，计时器停止
            fx.startProgram(fx.port, "patient4", SdkFixture.account);
            form = waitForVideoForm(listener);
            click(form, "pictureBox2");
            SdkFixture.waitFor(() => text(form, "label2") == "通话时长: ");
            // Close is called instead of the hang-up button, and the caller still logs the end of
            // the call.
            fx.ui(() => form.Close());
            SdkFixture.waitFor(() => SdkFixture.sdkLog("patient4").Contains("onCallEvents event=4 reason=0"));
            // The timer is a private System.Timers.Timer field read by reflection; Enabled is
            // false once it has been stopped.
            FieldInfo timer = typeof(VideoDialogForm).GetField("timer", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.False(((System.Timers.Timer)timer.GetValue(form)).Enabled);
        }

        [Fact]
        public void OutgoingCallIsAlertedAndEndsOnHangUp()
        {
            // patient3 is started without a callee and the test waits until it has connected, so
            // it can be reached when the doctor dials.
            List<string> patient = fx.startProgram(fx.port, "patient3");
            SdkFixture.waitForLine(patient, "[CYDEVEXCall onConnected]");
            VideoCallListener listener = fx.listen("patient3", "张三");
            // Calling onConnected directly starts the outgoing call to patient3, and the window
            // titles it with the given display name.
            listener.onConnected();
            VideoDialogForm form = waitForVideoForm(listener);
            Assert.Equal("呼叫张三", text(form, "info_label"));
            SdkFixture.waitFor(() => text(form, "label2") == "正在等待对方接听...");
            // The callee logs the incoming call while the caller still shows the waiting text; the
            // hang-up then comes before any answer.
            SdkFixture.waitForLine(patient, "[CYDEVEXCall onIncomingCallReceived]");

            click(form, "pictureBox3");
            SdkFixture.waitFor(() => SdkFixture.sdkLog("patient3").Contains("onCallEvents event=4 reason=0"));
            SdkFixture.waitFor(() => CYDEVEXCall.instance.callingCallid == null);
        }

        [Fact]
        public void OutgoingCallFailuresCloseTheWindow()
        {
            //对方不在线
            VideoCallListener listener = fx.listen("nobody", "nobody");
            // No program runs as nobody, so the call fails and the offline text appears.
            // closeMessageBoxes is polled until it finds and closes a modal box, then the form
            // must be disposed and callingCallid null.
            listener.onConnected();
            VideoDialogForm form = waitForVideoForm(listener);
            SdkFixture.waitFor(() => text(form, "label2") == "对方不在线或连接异常，请稍后重试");
            SdkFixture.waitFor(() => fx.closeMessageBoxes());
            SdkFixture.waitFor(() => form.IsDisposed);
            Assert.Null(CYDEVEXCall.instance.callingCallid);

            //没有呼叫id
            listener = fx.listen("", "");
            // With an empty callee the test does not wait for the form to become visible; it waits
            // for a modal box, then for the created form to be disposed, and the shared
            // videoFormIsShow flag must end false.
            listener.onConnected();
            SdkFixture.waitFor(() => fx.closeMessageBoxes());
            SdkFixture.waitFor(() => listener.videoForm != null && listener.videoForm.IsDisposed);
            Assert.False(Until.Contast.videoFormIsShow);
        }

        [Fact]
        public void CallBackResultReachesTheListener()
        {
            fx.listen(null, null);
            // The call-back result arrives as a console line, possibly from another thread, so
            // Console.Out is swapped for a synchronized StringWriter and restored in finally.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                Assert.Equal(0, CYDEVEXCall.instance.makeCallBack("13800000000", "13900000000"));
                SdkFixture.waitFor(() => output.ToString().Contains("[呼叫即回] reason=0;caller=13800000000;called=13900000000"));
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        [Fact]
        public void AudioConfigAndMuteAreKept()
        {
            bool enable = false;
            int mode = 0;
            // enable and mode are passed by ref and overwritten by each get; setting noise
            // suppression leaves AGC reported as disabled.
            Assert.Equal(0, CYDEVEXCall.instance.setAudioConfigEnabled(ECAudio.AUDIO_NS, true, (int)ECNsMode.kNsHighSuppression));
            Assert.Equal(0, CYDEVEXCall.instance.getAudioConfigEnabled(ECAudio.AUDIO_NS, ref enable, ref mode));
            Assert.True(enable);
            Assert.Equal((int)ECNsMode.kNsHighSuppression, mode);
            CYDEVEXCall.instance.getAudioConfigEnabled(ECAudio.AUDIO_AGC, ref enable, ref mode);
            Assert.False(enable);

            // Mute is checked in both directions so a getter stuck on one value would fail.
            CYDEVEXCall.instance.setMute(true);
            Assert.True(CYDEVEXCall.instance.getMuteStatus());
            CYDEVEXCall.instance.setMute(false);
            Assert.False(CYDEVEXCall.instance.getMuteStatus());
        }

        [Fact]
        public void WindowHidesBarOnVideoClickSwapsHoverImagesAndMovesOnDrag()
        {
            // The form is built and shown on the UI thread with videoCallType 1 and no call behind
            // it, so only its UI handlers run; it is disposed in finally.
            VideoDialogForm form = fx.ui(() =>
            {
                VideoDialogForm f = new VideoDialogForm();
                f.videoCallType = 1;
                f.Show();
                return f;
            });
            try
            {
                // Each click on the video panel toggles panel3, and after the second click the
                // answer button shows again.
                click(form, "remotevideo_panel");
                Assert.False(fx.ui(() => find(form, "panel3").Visible));
                click(form, "remotevideo_panel");
                Assert.True(fx.ui(() => find(form, "panel3").Visible && find(form, "pictureBox2").Visible));

                // The images are told apart by their pixel at (0,0), so the test relies on the
                // normal and hover bitmaps differing there.
                Color hover = Properties.Resources.refuse_p.GetPixel(0, 0);
                Color normal = Properties.Resources.refuse.GetPixel(0, 0);
                Control hangUp = fx.ui(() => find(form, "pictureBox3"));
                // MouseMove over the hang-up button sets the hover image and MouseLeave sets the
                // normal one back.
                fx.ui(() => raise(hangUp, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0)));
                Assert.Equal(hover, fx.ui(() => ((Bitmap)hangUp.BackgroundImage).GetPixel(0, 0)));
                fx.ui(() => raise(hangUp, "OnMouseLeave", EventArgs.Empty));
                Assert.Equal(normal, fx.ui(() => ((Bitmap)hangUp.BackgroundImage).GetPixel(0, 0)));

                Control video = fx.ui(() => find(form, "remotevideo_panel"));
                Point expected = fx.ui(() =>
                {
                    // A left-button down then move at (10,10) drags the form so the grab point
                    // stays under the cursor: Location becomes the screen cursor minus (10,10),
                    // e.g. cursor (500,400) gives (490,390). All steps run in one UI call so the
                    // cursor read matches the one the handler used.
                    raise(video, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                    raise(video, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 10, 10, 0));
                    Point p = Control.MousePosition;
                    p.Offset(-10, -10);
                    return p;
                });
                Assert.Equal(expected, fx.ui(() => form.Location));
                Point moved = fx.ui(() =>
                {
                    // After MouseUp, a move with no button must leave the form where it was put by
                    // hand, 50 pixels off on each axis.
                    raise(video, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                    form.Location = new Point(expected.X + 50, expected.Y + 50);
                    raise(video, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
                    return form.Location;
                });
                Assert.Equal(new Point(expected.X + 50, expected.Y + 50), moved);
            }
            finally
            {
                fx.ui(() => form.Dispose());
            }
        }
    }
}
