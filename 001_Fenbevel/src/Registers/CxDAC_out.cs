/*
 * Abstract register whose single field, DAC_out, takes positions 10 to 15; those six positions
 * give the 0..63 check, and positions 0 to 9 have no property. It defaults to 0, and C1DAC_out and
 * C2DAC_out use addresses 60 and 124.
 */
namespace Fenbevel.Registers
{
    public abstract class CxDAC_out : BaseRegister
    {
        public int DAC_out
        {
            get { return ReadFromReg(10, 15); }
            set
            {
                if (value < 0 || value > 63)
                {
                    throw new RegInputException(this.Name, "DAC_out");
                }
                WriteToReg(value, 10, 15);
            }
        }

        public CxDAC_out(string name, byte addr) : base(name, addr)
        {
            DAC_out = 0;
        }
    }

    public class C1DAC_out : CxDAC_out
    {
        public C1DAC_out() : base("C1DAC_out", 60) { ; }
    }

    public class C2DAC_out : CxDAC_out
    {
        public C2DAC_out() : base("C2DAC_out", 124) { ; }
    }
}
