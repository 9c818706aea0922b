/*
 * Abstract register with one read-only field, Velocity, over positions 0 to 15, whose check lets
 * -32768 through 32768 pass to WriteToReg. Only the constructor writes it, with 0, and C1Vel and
 * C2Vel use addresses 18 and 82.
 */
namespace Fenbevel.Registers
{
    public abstract class CxVel : BaseRegister
    {
        public int Velocity
        {
            get { return ReadFromReg(0, 15); }
            private set
            {
                if (value < -32768 || value > 32768)
                {
                    throw new RegInputException(this.Name, "Velocity");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxVel(string name, byte addr) : base(name, addr)
        {
            Velocity = 0;
        }
    }

    public class C1Vel : CxVel
    {
        public C1Vel() : base("C1Vel", 18) { ; }
    }

    public class C2Vel : CxVel
    {
        public C2Vel() : base("C2Vel", 82) { ; }
    }
}
