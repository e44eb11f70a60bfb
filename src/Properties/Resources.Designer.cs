namespace JalnoTra.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /**
     * 强类型资源类，读取Properties/Resources.resx中的图片
     */
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("JalnoTra.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get;
            set;
        }

        //接听按钮
        internal static Bitmap dial
        {
            get { return (Bitmap)ResourceManager.GetObject("dial", Culture); }
        }

        //接听按钮，鼠标移入
        internal static Bitmap dial_p
        {
            get { return (Bitmap)ResourceManager.GetObject("dial_p", Culture); }
        }

        //挂断按钮
        internal static Bitmap refuse
        {
            get { return (Bitmap)ResourceManager.GetObject("refuse", Culture); }
        }

        //挂断按钮，鼠标移入
        internal static Bitmap refuse_p
        {
            get { return (Bitmap)ResourceManager.GetObject("refuse_p", Culture); }
        }
    }
}
