using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalnoTra
{
    public partial class VideoDialogForm : Form
    {
        public string called;

        public string callid;

        //0是表示主叫
        public int videoCallType = 0;

        public bool isReleased;

        private System.Timers.Timer timer = new System.Timers.Timer(1000);

        private int seconds;

        private delegate void SetTextCallBack(string text);

        private bool isShow;//true代表下面的元素是显示

        private bool isOnline;
        private bool isHungUp;
        private bool isJieTing;

        Point mouseOff;//鼠标移动位置变量

        bool leftFlag;//标签是否为左键

        public VideoDialogForm()
        {

            InitializeComponent();

            Until.Contast.videoFormIsShow = true;
           
            
        }

        //视频呼叫对话框窗口加载
        private void VideoCallDialogForm_Load(object sender, EventArgs e)
        {
            label2.Visible = true;
            CYDEVEXCall.instance.setVideoView(remotevideo_panel.Handle, localvideo_panel.Handle);
            timer.AutoReset = true;//设置是执行一次（false）还是一直执行(true)；   
            timer.Elapsed += new System.Timers.ElapsedEventHandler(timersTimer_Elapsed);
           
            label2.Text = "连接中,请稍后...";
            if (videoCallType == 0)
            {
                //主叫进来时,接听按钮隐藏
                setShow(1);
                info_label.Text = "呼叫" + Until.Contast.PTNTNAME;
                //呼叫对方
                callid = CYDEVEXCall.instance.makeCall((ECCallType.VIDEO_CALL), called);
                if (callid == null)
                {
                    Until.Contast.videoFormIsShow = false;
                    MessageBox.Show("呼叫失败，请稍后重试");
                    Until.Contast.STATUS = 1;
                    this.Dispose();                   
                    return;
                }
            }
            else
            {
                //被叫呼叫面板,显示接听按钮
                setShow(1);
                info_label.Text = "来自" + Until.Contast.PTNTNAME + "的视频电话";
            }


        }

        //计时器每秒更新通话时长
        private void timersTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            seconds++;
            String text = null;
            if (seconds < 3600)
            {
                text = String.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
            }
            else
            {
                text = String.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
            }
            //-------设置label4的文本--------//
            SetTextCallBack _SetText = new SetTextCallBack(
                (value) =>
                {
                    label4.Text = value;
                });
            this.BeginInvoke(_SetText, new object[] { text });


        }

        //视频通知呼叫失败
        public void onMakecallFailed(string callid, int reason, string msg)
        {
            Until.Contast.videoFormIsShow = false;
            MessageBox.Show("呼叫失败，reason=" + reason + ";msg=" + msg);
            Until.Contast.STATUS = 1;
            timer.Dispose();
            this.Dispose();

        }

        //视频通知呼叫状态
        public void updateVoIPCallStatus(ECVoipEventCode status, String callId)
        {
            if (callId != callid)
            {
                return;
            }
            switch (status)
            {
                // 呼叫中
                case ECVoipEventCode.VECallProceeding:
                    {
                        //主叫用户时，对方在线
                        isOnline = true;
                        isHungUp = true;
                        setShow(1);
                        label2.Text = "连接成功，正在呼叫...";
                        break;
                    }

                // 等待对方接受
                case ECVoipEventCode.VECallAlerting:
                    {
                        //主叫用户对方在线           
                        isOnline = true;
                        isHungUp = true;
                        label2.Text = "正在等待对方接听...";
                        break;
                    }
                // 通话已接通
                case ECVoipEventCode.VECallAnswered:
                    {
                        isOnline = true;
                        isHungUp = false;
                        pictureBox2.Visible = false;
                        if (timer != null)
                        {
                            timer.Enabled = true;
                            label2.Text = "通话时长: ";
                            label4.Text = "00:00";
                            timer.Start();
                        }
                        break;
                    }
                // 通话释放
                case ECVoipEventCode.VECallReleased:
                    {
                        //该呼叫已经通话完成、释放
                        Until.Contast.videoFormIsShow = false;
                        if (isOnline)
                        {
                            if (isHungUp)
                            {
                                this.label2.Text = "本次通话已结束";
                                MessageBox.Show("本次通话已结束", "呼叫提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                                Until.Contast.STATUS = 1;
                                this.Dispose();
                            }
                            else
                            {
                                label4.Text = "";
                                label2.Visible = false;                              
                                Until.Contast.STATUS = 1;
                                this.Dispose();
                            }

                        }
                        else
                        {
                            this.label2.Text = "对方不在线或连接异常，请稍后重试";
                            MessageBox.Show("对方不在线或连接异常，请稍后重试", "呼叫提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                            Until.Contast.STATUS = 1;
                            this.Dispose();
                        }
                        timer.Stop();
                        timer.Dispose();
                        break;
                    }
                default:
                    break;
            }

        }

        //发生回调时改变远程窗口大小测试当前窗口大小 width/height


        public void updateRemotePanelSize(string callid, int width, int height)
        {
            if ((double)width / height > 1.388)
            {
                int tempHeight = height * 726 / width;
                remotevideo_panel.Height = tempHeight;
                Point temp = this.remotevideo_panel.Location;
                temp.Y = 261 - (int)(tempHeight * 0.50);
                remotevideo_panel.Location = temp;
            }
            else
            {
                int tempWidth = width * 523 / height;
                remotevideo_panel.Width = tempWidth;
                Point temp = this.remotevideo_panel.Location;
                temp.X = 363 - (int)(tempWidth * 0.50);
                remotevideo_panel.Location = temp;
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            Until.Contast.videoFormIsShow = false;
            CYDEVEXCall.instance.rejectCall(this.callid);
            Until.Contast.STATUS = 1;
            this.Dispose();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            CYDEVEXCall.instance.acceptCall(this.callid);
            label2.Text = "建立连接成功，正在接听...";
            isJieTing = true;
            pictureBox2.Visible = false;
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            Until.Contast.videoFormIsShow = false;
            CYDEVEXCall.instance.releaseCall(this.callid);
            Until.Contast.STATUS = 1;
            timer.Dispose();
            this.Dispose();
        }

        private void VideoCallDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            CYDEVEXCall.instance.releaseCall(this.callid);
            Until.Contast.STATUS = 1;
            timer.Dispose();
        }

        //鼠标左键按下时获取鼠标位置
        private void remotevideo_panel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseOff = new Point(-e.X, -e.Y);
                leftFlag = true;
            }
        }

        //左键按下时将窗口移动到鼠标所到位置
        private void remotevideo_panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);
                Location = mouseSet;
            }
        }

        //松开时更改窗体正在移动flag
        private void remotevideo_panel_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                leftFlag = false;
            }
        }


        //鼠标左键按下时获取鼠标位置
        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseOff = new Point(-e.X, -e.Y);
                leftFlag = true;
            }
        }

        //左键按下时将窗口移动到鼠标所到位置
        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);
                Location = mouseSet;
            }
        }

        //松开时更改窗体正在移动flag
        private void panel1_MouseUp(object sender, MouseEventArgs e)
        {
            if (leftFlag)
            {
                leftFlag = false;
            }
        }


     
        //Dial图标鼠标移入时切换图片
        private void pictureBox2_MouseMove(object sender, MouseEventArgs e)
        {
            pictureBox2.BackgroundImage = Properties.Resources.dial_p;
        }

        //Dial图标鼠标离开时恢复原图
        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            pictureBox2.BackgroundImage = Properties.Resources.dial;
        }

        //Refuse图标鼠标移入时切换图片
        private void pictureBox3_MouseMove(object sender, MouseEventArgs e)
        {
            pictureBox3.BackgroundImage = Properties.Resources.refuse_p;
        }

        //Refuse图标鼠标离开时恢复原图
        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            pictureBox3.BackgroundImage = Properties.Resources.refuse;
        }

        //通知或会话中对话框点击显示或隐藏title
        private void remotevideo_panel_Click(object sender, EventArgs e)
        {
            if (isShow)
            {
                isShow = false;
                setShow(1);
            }
            else
            {
                isShow = true;
                setShow(0);
            }

        }

        //显示模式显示hang_up_btn、accept_btn、video_tips以及vedio状态label
		private void setShow(int position) 
        {
            switch (position) 
            {
                //隐藏底部面板、挂断按钮和接听按钮
                case 0:
				{
                    panel3.Visible = false;
                    this.pictureBox3.Visible = false;
                    panel4.Visible = false;
                    if (videoCallType == 0)
                    {
                        pictureBox2.Visible = false;
                    }
                    else
                    {
                        pictureBox2.Visible = false;
                    }
				    break;
                }
                //显示hang_up_btn、接听按钮，以及video_tips和vedio状态label
                case 1:
				{
                    panel3.Visible = true;
                    this.pictureBox3.Visible = true;
                    panel4.Visible = true;
                    if (videoCallType == 0)
                    {
                        pictureBox2.Visible = false;
                    }
                    else
                    {
                        if (isJieTing)
                        {
                            pictureBox2.Visible = false;
                        }
                        else
                        {
                            pictureBox2.Visible = true;
                        }
                        
                        
                        
                    }
                    
				    break;
                }
            }
		}
    }
}
