/*
 * Models a channel control register with four single-bit flags, at positions 15, 7, 6 and 5, and
 * three multi-bit fields: Enc_presc at 12–14, Vel_resolution at 8–11 and Coord_resolution at 0–3.
 * Position 4 has no property. Each setter range-checks and throws RegInputException before any
 * write. C1ResCntrl and C2ResCntrl pass only names and addresses 26 and 90.
 */
namespace Fenbevel.Registers
{
    public abstract class CxResCntrl : BaseRegister
    {
        public int Enc_en
        {
            get { return ReadFromReg(15); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Enc_en");
                }
                WriteToReg(value, 15);
            }
        }
        /// <summary>
        /// Three positions, 12 to 14, give the 0..7 range.
        /// </summary>
        public int Enc_presc
        {
            get { return ReadFromReg(12, 14); }
            set
            {
                if (value < 0 || value > 7)
                {
                    throw new RegInputException(this.Name, "Enc_presc");
                }
                WriteToReg(value, 12, 14);
            }
        }
        /// <summary>
        /// Four positions, 8 to 11, give the 0..15 range.
        /// </summary>
        public int Vel_resolution
        {
            get { return ReadFromReg(8, 11); }
            set
            {
                if (value < 0 || value > 15)
                {
                    throw new RegInputException(this.Name, "Vel_resolution");
                }
                WriteToReg(value, 8, 11);
            }
        }
        public int Coord_hist
        {
            get { return ReadFromReg(7); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Coord_hist");
                }
                WriteToReg(value, 7);
            }
        }
        public int SPI_ext_en
        {
            get { return ReadFromReg(6); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "SPI_ext_en");
                }
                WriteToReg(value, 6);
            }
        }
        public int Dir_out_en
        {
            get { return ReadFromReg(5); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Dir_out_en");
                }
                WriteToReg(value, 5);
            }
        }
        public int Coord_resolution
        {
            get { return ReadFromReg(0, 3); }
            set
            {
                // The field has four positions and could hold 0..15, but 0 and 1 are rejected, so
                // only 2..15 can be written.
                if (value < 2 || value > 15)
                {
                    throw new RegInputException(this.Name, "Coord_resolution");
                }
                WriteToReg(value, 0, 3);
            }
        }

        /// <summary>
        /// Defaults go from position 15 downward; because Coord_resolution must be at least 2, a
        /// default of 0 or 1 for it would throw here.
        /// </summary>
        public CxResCntrl(string name, byte addr) : base(name, addr)
        {
            Enc_en = 0;
            Enc_presc = 0;
            Vel_resolution = 7;
            Coord_hist = 1;
            SPI_ext_en = 0;
            Dir_out_en = 0;
            Coord_resolution = 6;
        }
    }

    public class C1ResCntrl : CxResCntrl
    {
        public C1ResCntrl() : base("C1ResCntrl", 26) { ; }
    }

    public class C2ResCntrl : CxResCntrl
    {
        public C2ResCntrl() : base("C2ResCntrl", 90) { ; }
    }
}
