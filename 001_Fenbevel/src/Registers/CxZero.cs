/*
 * Abstract register with one writable 16-bit field, Zero_shift, at positions 0 to 15, accepting
 * 0..65535 and defaulting to 0. C1Zero and C2Zero pass addresses 28 and 92.
 */
namespace Fenbevel.Registers
{
    public abstract class CxZero : BaseRegister
    {
        public int Zero_shift
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < 0 || value > 65535)
                {
                    throw new RegInputException(this.Name, "Zero_shift");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxZero(string name, byte addr) : base(name, addr)
        {
            Zero_shift = 0;
        }
    }

    public class C1Zero : CxZero
    {
        public C1Zero() : base("C1Zero", 28) { ; }
    }

    public class C2Zero : CxZero
    {
        public C2Zero() : base("C2Zero", 92) { ; }
    }
}
