/*
 * Abstract register with a four-position field, InDelay, at positions 0 to 3, so the check allows
 * 0..15. It defaults to 0, and C1InDelay and C2InDelay use addresses 42 and 106.
 */
namespace Fenbevel.Registers
{
    public abstract class CxInDelay : BaseRegister
    {
        public int InDelay
        {
            get { return ReadFromReg(0, 3); }
            set
            {
                if (value < 0 || value > 15)
                {
                    throw new RegInputException(this.Name, "InDelay");
                }
                WriteToReg(value, 0, 3);
            }
        }

        public CxInDelay(string name, byte addr) : base(name, addr)
        {
            InDelay = 0;
        }
    }

    public class C1InDelay : CxInDelay
    {
        public C1InDelay() : base("C1InDelay", 42) { ; }
    }

    public class C2InDelay : CxInDelay
    {
        public C2InDelay() : base("C2InDelay", 106) { ; }
    }
}
