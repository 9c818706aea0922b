/*
 * Abstract register with one 12-bit field, ADCS, at positions 0 to 11 (0..4095); its setter is
 * private, so only the constructor writes it, to 0. C1ADCS and C2ADCS pass only names and
 * addresses 48 and 112.
 */
namespace Fenbevel.Registers
{
    public abstract class CxADCS : BaseRegister
    {
        public int ADCS
        {
            get { return ReadFromReg(0, 11); }
            private set
            {
                if (value < 0 || value > 4095)
                {
                    throw new RegInputException(this.Name, "ADCS");
                }
                WriteToReg(value, 0, 11);
            }
        }

        public CxADCS(string name, byte addr) : base(name, addr)
        {
            ADCS = 0;
        }
    }

    public class C1ADCS : CxADCS
    {
        public C1ADCS() : base("C1ADCS", 48) { ; }
    }

    public class C2ADCS : CxADCS
    {
        public C2ADCS() : base("C2ADCS", 112) { ; }
    }
}
