/*
 * Abstract register with one signed field, fbias, over positions 0 to 15, accepting -32768..32767
 * and defaulting to 0; negative values reach WriteToReg unchanged. C1fbias and C2fbias use
 * addresses 40 and 104.
 */
namespace Fenbevel.Registers
{
    public abstract class Cxfbias : BaseRegister
    {
        public int fbias
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < -32768 || value > 32767)
                {
                    throw new RegInputException(this.Name, "fbias");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public Cxfbias(string name, byte addr) : base(name, addr)
        {
            fbias = 0;
        }
    }

    public class C1fbias : Cxfbias
    {
        public C1fbias() : base("C1fbias", 40) { ; }
    }

    public class C2fbias : Cxfbias
    {
        public C2fbias() : base("C2fbias", 104) { ; }
    }
}
