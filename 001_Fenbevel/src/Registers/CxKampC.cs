/*
 * Abstract register with a 16-bit field, KampC, at positions 0 to 15; the check starts at 1, so 0
 * throws while 1..65535 pass. It defaults to 32768, and C1KampC and C2KampC use addresses 34 and
 * 98.
 */
namespace Fenbevel.Registers
{
    public abstract class CxKampC : BaseRegister
    {
        public int KampC
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < 1 || value > 65535)
                {
                    throw new RegInputException(this.Name, "KampC");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxKampC(string name, byte addr) : base(name, addr)
        {
            KampC = 32768;
        }
    }

    public class C1KampC : CxKampC
    {
        public C1KampC() : base("C1KampC", 34) { ; }
    }

    public class C2KampC : CxKampC
    {
        public C2KampC() : base("C2KampC", 98) { ; }
    }
}
