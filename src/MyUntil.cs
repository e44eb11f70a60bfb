/*
 * Reads and writes single values in an XML settings file, config/setting.ini under the program
 * folder, addressed as setting/section/key. Each call loads the whole file again, and a write
 * saves it back, so nothing is cached between calls. The constants name the agc, echo and noise
 * sections and their enable and mode keys.
 */
using System.Xml;
using System.Windows.Forms;

namespace JalnoTra
{
    class MyUntil
    {

        public const string agcControlNode = "agc";//xml中AGC的节点
        public const string echoControlNode = "echo";//xml中echo的节点
        public const string noiseSupNode = "noise";//xml中noiseSup的节点
        public const string enable = "enable";
        public const string mode = "mode";
        /// <summary>
        /// Read once when the class is first used; both methods append "/config/setting.ini" to it.
        /// </summary>
        private static string path = System.Windows.Forms.Application.StartupPath;//获得程序路径
        //根据节点名称和key值修改配置文件中配置的节点
        public static void setXmlFileValue(string funNode, string key, string value)
        {
            XmlDocument doc1 = new XmlDocument();
            // With no resolver, Load does not fetch external DTDs or entities.
            doc1.XmlResolver = null;
            doc1.Load(path + @"/config/setting.ini");
            // The root element must be "setting"; otherwise root is null and the next line throws.
            XmlNode root = doc1.SelectSingleNode("setting");
            XmlNode xn = root.SelectSingleNode(funNode);
            if (xn == null)
            {
                // The new element is detached until the appends below attach it.
                xn = doc1.CreateElement(funNode);
            }
            XmlNode xn1 = xn.SelectSingleNode(key);
            if (xn1 == null)
            {
                xn1 = doc1.CreateElement(key);
            }
            xn1.InnerText = value;
            // Appending a node that is already in the tree moves it to the end of its parent, so
            // an existing key or section is reordered, not duplicated.
            xn.AppendChild(xn1);
            root.AppendChild(xn);
            doc1.Save(path + @"/config/setting.ini");
        }
        //根据节点名称读取配置文件中配置的节点
        public static string getXmlFileValue(string funNode, string key)
        {
            XmlDocument doc1 = new XmlDocument();
            doc1.XmlResolver = null;
            doc1.Load(path + @"/config/setting.ini");
            XmlNode root = doc1.SelectSingleNode("setting");
            XmlNode xn = root.SelectSingleNode(funNode);
            if (xn != null)
            {
                XmlNode xn1 = xn.SelectSingleNode(key);
                if (xn1 != null)
                {
                    return xn1.InnerText;
                }            
            }
            // Null means the section or key is missing, as distinct from an empty value.
            return null;
        }

    }
}
