/*
 * Abstract register holding three read-only fields: ex_out at positions 8 to 15 (eight positions,
 * 0..255), ex_ref at position 1 and ex_recovered at position 0, with positions 2 to 7 left without
 * a property. All three setters are private, so outside code can only read them, and the
 * constructor clears each field to 0. C1Ex and C2Ex pass addresses 62 and 126.
 */
namespace Fenbevel.Registers
{
    public abstract class CxEx : BaseRegister
    {
        public int ex_out
        {
            get { return ReadFromReg(8, 15); }
            private set
            {
                if (value < 0 || value > 255)
                {
                    throw new RegInputException(this.Name, "ex_out");
                }
                WriteToReg(value, 8, 15);
            }
        }
        public int ex_ref
        {
            get { return ReadFromReg(1); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "ex_ref");
                }
                WriteToReg(value, 1);
            }
        }
        public int ex_recovered
        {
            get { return ReadFromReg(0); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "ex_recovered");
                }
                WriteToReg(value, 0);
            }
        }
        public CxEx(string name, byte addr) : base(name, addr)
        {
            ex_out = 0;
            ex_ref = 0;
            ex_recovered = 0;
        }
    }

    public class C1Ex : CxEx
    {
        public C1Ex() : base("C1Ex", 62) { ; }
    }
    public class C2Ex : CxEx
    {
        public C2Ex() : base("C2Ex", 126) { ; }
    }
}
