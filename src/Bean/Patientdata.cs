namespace JalnoTra.Bean
{
    /**
     *挂号单数据类
     */
    class Patientdata
    {
    }
}
