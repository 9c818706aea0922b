/*
 * Abstract register whose field, ExPhShft, spans positions 8 to 15 and accepts signed values
 * -128..127, the eight-bit two's-complement range; negative ints are passed to WriteToReg as they
 * are. It defaults to 0, and the channel subclasses use addresses 44 and 108 with the names
 * "C1ExPhSHft" and "C2ExPhSHft".
 */
namespace Fenbevel.Registers
{
    public abstract class CxExPhShft : BaseRegister
    {
        public int ExPhShft
        {
            get { return ReadFromReg(8, 15); }
            set
            {
                if (value < -128 || value > 127)
                {
                    throw new RegInputException(this.Name, "ExPhShft");
                }
                WriteToReg(value, 8, 15);
            }
        }

        public CxExPhShft(string name, byte addr) : base(name, addr)
        {
            ExPhShft = 0;
        }
    }

    public class C1ExPhShft : CxExPhShft
    {
        public C1ExPhShft() : base("C1ExPhSHft", 44) { ; }
    }

    public class C2ExPhShft : CxExPhShft
    {
        public C2ExPhShft() : base("C2ExPhSHft", 108) { ; }
    }
}
