/*
 * Abstract register with one writable 16-bit field, EXInc, at positions 0 to 15, checked to
 * 0..65535 and defaulting to 11500. C1EXInc and C2EXInc pass addresses 30 and 94, and the
 * exception reports the field as "ExInc".
 */
namespace Fenbevel.Registers
{
    public abstract class CxEXInc : BaseRegister
    {
        public int EXInc
        {
            get { return ReadFromReg(0, 15); }
            set
            {
                if (value < 0 || value > 65535)
                {
                    throw new RegInputException(this.Name, "ExInc");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxEXInc(string name, byte addr) : base(name, addr)
        {
            EXInc = 11500;
        }
    }

    public class C1EXInc : CxEXInc
    {
        public C1EXInc() : base("C1EXInc", 30) { ; }
    }

    public class C2EXInc : CxEXInc
    {
        public C2EXInc() : base("C2EXInc", 94) { ; }
    }
}
