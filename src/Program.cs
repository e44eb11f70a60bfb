/*
 * Command-line entry that requires an account argument and takes an optional callee and patient
 * name. It gives the shared call client that account and one listener for both login and call
 * callbacks, then logs in and runs a message loop with no main form.
 */
using System;
using System.Windows.Forms;

namespace JalnoTra
{
    static class Program
    {
        /// <summary>
        /// 程序入口：JalnoTra.exe 账号 [被叫账号 [患者姓名]]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("用法: JalnoTra.exe <账号> [<被叫账号> [<患者姓名>]]");
                return;
            }
            run(args);
        }

        //登录并运行消息循环，单独成方法，无账号时不加载SDK
        private static void run(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string called = args.Length > 1 ? args[1] : null;
            // When only two arguments are given, the patient name falls back to the callee. For
            // example, "a b" gives "b", and a single argument leaves both null.
            string patientName = args.Length > 2 ? args[2] : called;
            VideoCallListener listener = new VideoCallListener(called, patientName);
            CYDEVEXCall.instance.configInfo.username = args[0];
            CYDEVEXCall.instance.loginInterface = listener;
            CYDEVEXCall.instance.voipcallInterface = listener;
            // A non-null result is treated as an error message, shown to the user, and the program
            // ends.
            string msg = CYDEVEXCall.instance.LoginCYDEVEX();
            if (msg != null)
            {
                MessageBox.Show(msg);
                return;
            }
            // With no form passed in, the loop runs until Application.Exit, such as from the
            // connect-error handler.
            Application.Run();
        }
    }
}
