/*
 * Integer constants naming buffer sizes from 1 to 4096; the value always matches the number in the
 * name, so callers use the names wherever those fixed sizes are needed.
 */
namespace JalnoTra
{
    public class BUF_LEN
    {
        public const int BUF_LEN_1 = 1;
        public const int BUF_LEN_8 = 8;
        public const int BUF_LEN_20 = 20;
        public const int BUF_LEN_33 = 33;
        public const int BUF_LEN_64 = 64;
        public const int BUF_LEN_128 = 128;
        public const int BUF_LEN_256 = 256;
        public const int BUF_LEN_512 = 512;
        public const int BUF_LEN_1024 = 1024;
        public const int BUF_LEN_4096 = 4096;
    }
}
