/*
 * Checks the config readers against temporary copies of the shipped files, each in its own random
 * temp directory, so the output directory's config is never written. The assembly attribute turns
 * off parallel runs for the whole test assembly, which keeps these tests and the call tests from
 * overlapping on CYDEVEXCall.instance and on the static path in MyUntil.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JalnoTra.Tests
{
    public class ConfigTests
    {
        //测试宿主的启动目录不是程序目录，把配置文件路径指向测试输出目录下config的拷贝
        private static string copyConfig(string name)
        {
            // GetRandomFileName gives a fresh directory name per call, so copies from different
            // tests do not collide.
            string dir = Path.Combine(Path.GetTempPath(), "jalnotra-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir + "/config");
            File.Copy(AppDomain.CurrentDomain.BaseDirectory + "/config/" + name, dir + "/config/" + name);
            return dir;
        }

        [Fact]
        public void ReadConfigFileTakesKeysSkipsCommentsAndKeepsLogLevelOnBadNumber()
        {
            // readConfig points the reader's private file name at the copy before reading.
            string file = copyConfig("config.ini") + "/config/config.ini";
            AccountConfigInfo info = SdkFixture.readConfig(file);
            Assert.Equal("jalnotra_app", info.appKey);

            // Lines starting with # are skipped and the blank line is ignored; contacts lands in
            // contactsList, and the non-numeric logLevel leaves the 7 set beforehand.
            File.WriteAllText(file, "#appKey=commented\nappKey=key1\n\nappToken=token1\ncontacts=bob,carol\nlogLevel=abc\n");
            info.logLevel = 7;
            info.readConfigFile();
            Assert.Equal("key1", info.appKey);
            Assert.Equal("token1", info.appToken);
            Assert.Equal("bob,carol", info.contactsList);
            Assert.Equal(7, info.logLevel);

            //读取出错后文件不再被占用，改正后可以再次读取
            File.WriteAllText(file, "appKey\n");
            // A line without '=' makes the reader throw; the read that follows succeeds, showing
            // the file was released after the failure.
            Assert.Throws<IndexOutOfRangeException>(() => info.readConfigFile());
            File.WriteAllText(file, "appKey=key2\n");
            info.readConfigFile();
            Assert.Equal("key2", info.appKey);
        }

        [Fact]
        public void SettingValueIsNullUntilWrittenThenReadBackAndOverwritten()
        {
            // MyUntil keeps its settings directory in a private static field, so the test points
            // it at a fresh copy and restores it in finally.
            FieldInfo path = typeof(MyUntil).GetField("path", BindingFlags.NonPublic | BindingFlags.Static);
            object original = path.GetValue(null);
            path.SetValue(null, copyConfig("setting.ini"));
            try
            {
                // Values are keyed by node and attribute: an unwritten pair reads null, a second
                // write to the same pair replaces the first, and writes to one node leave another
                // node unset.
                Assert.Null(MyUntil.getXmlFileValue(MyUntil.agcControlNode, MyUntil.enable));
                MyUntil.setXmlFileValue(MyUntil.agcControlNode, MyUntil.enable, "true");
                MyUntil.setXmlFileValue(MyUntil.agcControlNode, MyUntil.mode, "3");
                MyUntil.setXmlFileValue(MyUntil.agcControlNode, MyUntil.enable, "false");
                Assert.Equal("false", MyUntil.getXmlFileValue(MyUntil.agcControlNode, MyUntil.enable));
                Assert.Equal("3", MyUntil.getXmlFileValue(MyUntil.agcControlNode, MyUntil.mode));
                Assert.Null(MyUntil.getXmlFileValue(MyUntil.echoControlNode, MyUntil.enable));
            }
            finally
            {
                path.SetValue(null, original);
            }
        }

        [Fact]
        public void Utf8NicknameStopsAtFirstZero()
        {
            // The name takes 6 UTF-8 bytes, so index 6 stays zero and index 7 holds 'x'; the
            // conversion stops at the first zero and drops the trailing byte.
            byte[] name = new byte[128];
            byte[] utf8 = Encoding.UTF8.GetBytes("张三");
            utf8.CopyTo(name, 0);
            name[utf8.Length + 1] = (byte)'x';
            Assert.Equal("张三", CYDEVEXCall.Utf8ByteToDefaultString(name));
        }
    }
}
