/*
 * Abstract register with a 16-bit field, KampS, at positions 0 to 15; the check starts at 1, so 0
 * throws while 1..65535 pass. It defaults to 32768, and C1KampS and C2KampS use addresses 32 and
 * 96.
 */
namespace Fenbevel.Registers
{
    public abstract class CxKampS : BaseRegister
    {
        public int KampS
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value <1 || value > 65535)
                {
                    throw new RegInputException(this.Name, "KampS");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxKampS(string name, byte addr) : base(name, addr)
        {
            KampS = 32768;
        }
    }

    public class C1KampS : CxKampS
    {
        public C1KampS() : base("C1KampS", 32) { ; }
    }

    public class C2KampS : CxKampS
    {
        public C2KampS() : base("C2KampS", 96) { ; }
    }
}
