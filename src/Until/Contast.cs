/*
 * Holds process-wide static state shared across forms: patient and consultation fields that start
 * empty, a save marker, a call status flag, server endpoint URLs and the open note form. The video
 * dialog sets videoFormIsShow to true in its constructor and to false when a call fails, is
 * released or is closed by its buttons.
 */
using JalnoTra.Until;
using System;

namespace JalnoTra.Until
{
      /**
       * 变量常量实体类
       */
    class Contast
    {

        public static string SAVE_STATUS = "notsave";
        //判断当前状态是否正常，1为正常，2为异常关闭
        public static int STATUS = 1;
        public static string ORDER_ID = "";
        public static string PTNTNAME = "";
        public static string SEX = "";
        public static string BIRTH = "";
        public static string MARRUAGE = "";
        public static string DOCTORNAME = "";
        public static string HSPTL = "";
        public static string PROFESSION = "";
        public static string PTN_DESCRIBE = "";
        public static string PASTPHARMACY = "";
        public static string PASTHISTORY = "";
        public static string FIRST_CONSULT = "";
        public static string CONSULT_ADVISE = "";
        public static string CONSULT_MEDICINE = "";

        public static string URL_PATH = "https://www.consult-portal.example/app";

        /// <summary>
        /// These URLs are joined to URL_PATH once, when the type is initialized, so a later change
        /// to URL_PATH does not update them.
        /// </summary>
        public static string LOGIN = URL_PATH + "/apppc/openmeetingInfo.do";
        public static string ADVICE = URL_PATH + "/apppc/adviceEdit.do";
        public static string UPDATE = URL_PATH + "/apppc/checkVersion.do";
        public static string CF_NOTE = "请输入查房备注";
        public static CFNotesForm mCFNotesForm = null;

        public static Boolean videoFormIsShow = false;
    }
}
