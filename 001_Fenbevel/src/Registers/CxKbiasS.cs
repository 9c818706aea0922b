/*
 * Abstract register with a signed field, KbiasS, over positions 0 to 15, accepting -32768..32767,
 * the 16-bit two's-complement range; negative values go to WriteToReg unchanged. It defaults to 0
 * at addresses 36 and 100.
 */
namespace Fenbevel.Registers
{
    public abstract class CxKbiasS : BaseRegister
    {
        public int KbiasS
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < -32768 || value > 32767)
                {
                    throw new RegInputException(this.Name, "KbiasS");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxKbiasS(string name, byte addr) : base(name, addr)
        {
            KbiasS = 0;
        }
    }

    public class C1KbiasS : CxKbiasS
    {
        public C1KbiasS() : base("C1KbiasS", 36) { ; }
    }

    public class C2KbiasS : CxKbiasS
    {
        public C2KbiasS() : base("C2KbiasS", 100) { ; }
    }
}
