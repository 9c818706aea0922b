/*
 * Abstract register with one 16-bit field, Coordinate, at positions 0 to 15 (0..65535); its setter
 * is private, so outside code only reads it, and the constructor sets it to 0. C1Coord and C2Coord
 * pass addresses 16 and 80.
 */
namespace Fenbevel.Registers
{
    public abstract class CxCoord : BaseRegister
    {
        public int Coordinate
        {
            get { return ReadFromReg(0, 15); }
            private set
            {
                if (value < 0 || value > 65535)
                {
                    throw new RegInputException(this.Name, "Coordinate");
                }
                WriteToReg(value, 0, 15);
            }
        }

        public CxCoord(string name, byte addr) : base(name, addr)
        {
            Coordinate = 0;
        }
    }

    public class C1Coord : CxCoord
    {
        public C1Coord() : base("C1Coord", 16) { ; }
    }

    public class C2Coord : CxCoord
    {
        public C2Coord() : base("C2Coord", 80) { ; }
    }
}
