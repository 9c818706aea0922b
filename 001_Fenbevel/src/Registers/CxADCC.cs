/*
 * Abstract register with one 12-bit field, ADCC, at positions 0 to 11 (0..4095); its setter is
 * private, so only the constructor writes it, to 0. C1ADCC and C2ADCC pass only names and
 * addresses 50 and 114.
 */
namespace Fenbevel.Registers
{
    public abstract class CxADCC : BaseRegister
    {
        public int ADCC
        {
            get { return ReadFromReg(0, 11); }
            private set
            {
                if (value < 0 || value > 4095)
                {
                    throw new RegInputException(this.Name, "ADCC");
                }
                WriteToReg(value, 0, 11);
            }
        }

        public CxADCC(string name, byte addr) : base(name, addr)
        {
            ADCC = 0;
        }
    }

    public class C1ADCC : CxADCC
    {
        public C1ADCC() : base("C1ADCC", 50) { ; }
    }

    public class C2ADCC : CxADCC
    {
        public C2ADCC() : base("C2ADCC", 114) { ; }
    }
}
