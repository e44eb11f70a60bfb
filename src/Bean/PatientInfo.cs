/*
 * Holds a parsed reply as three plain properties: a result string, a message string and a
 * Patientdata payload.
 */
namespace JalnoTra.Bean
{
    using System;

    /**
     *挂号单信息类
     */
    class PatientInfo
    {
        public String result
        {
            get;
            set;
        }

        public String msg
        {
            get;
            set;
        }

        public Patientdata data
        {
            get;
            set;
        }
    }
}
