/*
 * Abstract register with a signed field, KbiasC, over positions 0 to 15, accepting -32768..32767,
 * the 16-bit two's-complement range; negative values go to WriteToReg unchanged. It defaults to 0
 * at addresses 38 and 102.
 */
namespace Fenbevel.Registers
{
    public abstract class CxKbiasC : BaseRegister
    {
        public int KbiasC
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < -32768 || value > 32767)
                {
                    throw new RegInputException(this.Name, "KbiasC");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxKbiasC(string name, byte addr) : base(name, addr)
        {
            KbiasC = 0;
        }
    }

    public class C1KbiasC : CxKbiasC
    {
        public C1KbiasC() : base("C1KbiasC", 38) { ; }
    }

    public class C2KbiasC : CxKbiasC
    {
        public C2KbiasC() : base("C2KbiasC", 102) { ; }
    }
}
