/*
 * Builds once the environment the call tests share: a python server on a free local port, a
 * background STA thread running a message loop for the WinForms work, and this process signed in
 * as the doctor account. Other accounts run as separate mono processes of the program, each with
 * its own directory whose server config is rewritten to the chosen port. Helpers poll conditions
 * with a 20 second limit, read an account's sdk log while it is still open, and marshal calls onto
 * the UI thread through a hidden control. Dispose kills programs still running and then the
 * server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JalnoTra.Tests
{
    //测试环境：服务器替身、UI线程和已登录的本进程账号doctor
    public class SdkFixture : IDisposable
    {
        /// <summary>
        /// TrimEnd('/') lets paths be built as outDir + "/" + name without a doubled separator.
        /// </summary>
        public static readonly string outDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        public const string account = "doctor";

        /// <summary>
        /// Port of the fixture's server; startProgram takes a port argument so a test can point a
        /// program elsewhere.
        /// </summary>
        public int port;
        private Process server;
        private Control invoker;
        private List<Process> programs = new List<Process>();

        public SdkFixture()
        {
            port = freePort();
            server = Process.Start(new ProcessStartInfo("python3", "ec_server.py " + port)
            {
                WorkingDirectory = outDir,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // Blocks until the server writes its first output line, before anything tries to sign
            // in to it.
            server.StandardOutput.ReadLine();

            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                // invoker is created on the UI thread, so Invoke on it runs delegates there; ready
                // is set only after its handle exists, since Invoke needs one.
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                // Application.Run with no form keeps the message loop going; IsBackground lets the
                // test host exit without stopping this thread.
                Application.Run();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();

            // Makes the output directory the working directory, as when the program is started
            // from it.
            Environment.CurrentDirectory = outDir;
            prepareAccount(account, port);
            CYDEVEXCall.instance.configInfo = readConfig(outDir + "/config/config.ini");
            CYDEVEXCall.instance.configInfo.username = account;
            // A listener is installed before LoginCYDEVEX so its callbacks have a target; null
            // means the call started, and sign-in then completes later, so isLogin is polled.
            listen(null, null);
            Assert.Null(CYDEVEXCall.instance.LoginCYDEVEX());
            waitFor(() => CYDEVEXCall.instance.isLogin);
        }

        //本机上一个没有监听的端口
        public static int freePort()
        {
            // Binding to port 0 lets the system choose an unused port, which is read back and
            // released for the caller.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        //测试宿主的启动目录不是程序目录，从指定文件读取账号配置
        internal static AccountConfigInfo readConfig(string file)
        {
            AccountConfigInfo info = new AccountConfigInfo();
            // configFileName is a private instance field, set by reflection before the read.
            typeof(AccountConfigInfo).GetField("configFileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, file);
            info.readConfigFile();
            return info;
        }

        //清空账号目录，写入指向端口port的服务器配置
        public static void prepareAccount(string name, int port)
        {
            string dir = outDir + "/" + name;
            if (Directory.Exists(dir))
            {
                // Deleting the directory first drops logs from earlier runs, so sdkLog shows only
                // this run.
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            string xml = File.ReadAllText(outDir + "/config/sdk_server_config.xml");
            // Every <port>digits</port> element is rewritten; the rest of the shared xml is copied
            // unchanged.
            File.WriteAllText(dir + "/sdk_server_config.xml", Regex.Replace(xml, "<port>\\d+</port>", "<port>" + port + "</port>"));
        }

        public static string sdkLog(string name)
        {
            string file = outDir + "/" + name + "/sdklog.log";
            // FileShare.ReadWrite lets the log be opened while its owning process still has it
            // open for writing.
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return new StreamReader(fs).ReadToEnd();
            }
        }

        public static void waitFor(Func<bool> condition)
        {
            // The condition is checked first, so one already true returns at once; otherwise it is
            // rerun every 50 ms and the assert fails with "timed out" after about 20 seconds.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(50);
            }
        }

        //在UI线程上执行
        public T ui<T>(Func<T> func)
        {
            // Invoke blocks until the delegate finishes on the UI thread and returns its result as
            // object, hence the cast.
            return (T)invoker.Invoke(func);
        }

        public void ui(Action action)
        {
            invoker.Invoke(action);
        }

        //像Main一样创建回调处理并交给CYDEVEXCall
        internal VideoCallListener listen(string called, string patientName)
        {
            // The listener is created on the UI thread, the thread that runs the message loop.
            VideoCallListener listener = ui(() => new VideoCallListener(called, patientName));
            // It becomes both the login and the call callback target, replacing the listener of
            // any earlier test.
            CYDEVEXCall.instance.loginInterface = listener;
            CYDEVEXCall.instance.voipcallInterface = listener;
            return listener;
        }

        //从输出目录启动JalnoTra.exe，返回其标准输出的收集
        public List<string> startProgram(int port, params string[] args)
        {
            // args[0] names the account and its directory; all args are quoted, e.g. patient1 and
            // doctor become "patient1" "doctor", so empty strings survive.
            prepareAccount(args[0], port);
            Process program = Process.Start(new ProcessStartInfo("mono", "JalnoTra.exe \"" + string.Join("\" \"", args) + "\"")
            {
                WorkingDirectory = outDir,
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            List<string> lines = new List<string>();
            // Output lines arrive on another thread, so adds lock the list and waitForLine takes
            // the same lock; the null Data at end of stream is added too and skipped when
            // searching.
            program.OutputDataReceived += (sender, e) =>
            {
                lock (lines)
                {
                    lines.Add(e.Data);
                }
            };
            program.BeginOutputReadLine();
            programs.Add(program);
            return lines;
        }

        public static void waitForLine(List<string> lines, string text)
        {
            waitFor(() =>
            {
                lock (lines)
                {
                    return lines.Exists(line => line != null && line.Contains(text));
                }
            });
        }

        //关闭本进程的消息框，返回是否有消息框
        public bool closeMessageBoxes()
        {
            return ui(() =>
            {
                bool found = false;
                // OpenForms is copied to a list first because closing a form removes it from the
                // collection during the loop; only modal forms are closed.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal)
                    {
                        form.Close();
                        found = true;
                    }
                }
                return found;
            });
        }

        public void Dispose()
        {
            foreach (Process program in programs)
            {
                // Programs that have already exited are skipped rather than killed.
                if (!program.HasExited)
                {
                    program.Kill();
                }
            }
            server.Kill();
        }
    }

    /// <summary>
    /// Ties SdkFixture to the "sdk" collection that CallTests joins.
    /// </summary>
    [CollectionDefinition("sdk")]
    public class SdkCollection : ICollectionFixture<SdkFixture>
    {
    }
}
