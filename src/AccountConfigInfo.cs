/*
 * Loads connection settings from config/config.ini in the application's startup folder into public
 * fields. readConfigFile reads the file line by line, skips empty lines and lines starting with
 * '#', splits each line on '=' and fills appToken, appKey, contactsList and logLevel by key name.
 * Other keys are ignored. username, password and authType are never read from the file and keep
 * their initial values. If the file does not exist, every field keeps its current value.
 */
using System;
using System.Windows.Forms;

namespace JalnoTra
{
    class AccountConfigInfo
    {
        /// <summary>
        /// Stays 0 unless a logLevel line holds valid Int32 text.
        /// </summary>
        public int logLevel;

        /// <summary>
        /// Built by plain concatenation, so the path is fixed when the object is created.
        /// </summary>
        private String configFileName = System.Windows.Forms.Application.StartupPath + "/config/config.ini";

        public String appToken = "";
        public String appKey = "";
        public String username = "";
        /// <summary>
        /// Filled from the key "contacts", not "contactsList".
        /// </summary>
        public String contactsList = "";
        public LoginAuthType authType = LoginAuthType.LoginAuthType_NormalAuth;
        public String password = "";



        //读取config文件
        public void readConfigFile()
        {
            //判断文件是否存在，存在则读出里面存储的参数，注意config文件的格式为：每一对参数为XXX=YYY单独为一行
            if (System.IO.File.Exists(configFileName))
            {
                using (System.IO.FileStream fs = new System.IO.FileStream(configFileName, System.IO.FileMode.Open))
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fs))
                {
                    sr.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
                    string str = sr.ReadLine();
                    while (str != null)
                    {
                        if (!"".Equals(str) && !str.StartsWith("#"))
                        {
                            // Only the text between the first and second '=' becomes the value, so
                            // "appKey=ab=c" stores "ab".
                            string[] options = str.Split('=');
                            if ("appToken".Equals(options[0]))
                            {
                                appToken = options[1];
                            }
                            else if ("appKey".Equals(options[0]))
                            {
                                appKey = options[1];
                            }
                            else if ("contacts".Equals(options[0]))
                            {
                                contactsList = options[1];
                            }
                            else if ("logLevel".Equals(options[0]))
                            {
                                String  tempLogLevel = options[1];
                                // When parsing fails, only a message is written to the console and
                                // logLevel keeps its earlier value; for example, "logLevel=high"
                                // leaves it unchanged.
                                try
                                {

                                    logLevel = Convert.ToInt32(tempLogLevel);
                                }
                                catch (FormatException e)
                                {
                                    Console.WriteLine("Input string is not a sequence of digits." + e.Message);
                                }
                                catch (OverflowException e)
                                {
                                    Console.WriteLine("The number cannot fit in an Int32." + e.Message);
                                }

                            }

                        }

                        str = sr.ReadLine();
                    }

                    sr.Close();
                    sr.Dispose();

                    fs.Close();
                    fs.Dispose();
                }

            }
        }


    }
}
