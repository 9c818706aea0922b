/*
 * Models a mode and status register that mixes writable settings with read-only status bits.
 * SPI_CRC_en (15), Mode (12–14), CONV2_en (11), CONV1_en (10), Sample_src (8–9), SPI_err (4) and
 * ECC_err (3) have public setters. PLL_not_RDY (6), Not_equal (2), nReady2 (1) and nReady1 (0)
 * have private ones. Positions 5 and 7 have no property. Each status bit shares its position with
 * an MSK_ flag in Mask.
 */
namespace Fenbevel.Registers
{
    public class Mode_stat : BaseRegister
    {
        public int SPI_CRC_en
        {
            get { return ReadFromReg(15); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "SPI_CRC_en");
                }
                WriteToReg(value, 15);
            }
        }
        /// <summary>
        /// Three positions, 12 to 14, could hold 0..7, but only 0..5 pass; 6 or 7 throws and
        /// WriteToReg is not called.
        /// </summary>
        public int Mode
        {
            get { return ReadFromReg(12, 14); }
            set
            {
                if (value < 0 || value > 5)
                {
                    throw new RegInputException(this.Name, "Mode");
                }
                WriteToReg(value, 12, 14);
            }
        }
        public int CONV2_en
        {
            get { return ReadFromReg(11); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "CONV2_en");
                }
                WriteToReg(value, 11);
            }
        }
        public int CONV1_en
        {
            get { return ReadFromReg(10); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "CONV1_en");
                }
                WriteToReg(value, 10);
            }
        }
        public int Sample_src
        {
            // Two positions, 8 and 9, give 0..3, and the default of 3 is the top of that range.
            get { return ReadFromReg(8, 9); }
            set
            {
                if (value < 0 || value > 3)
                {
                    throw new RegInputException(this.Name, "Sample_src");
                }
                WriteToReg(value, 8, 9);
            }
        }
        public int PLL_not_RDY
        {
            get { return ReadFromReg(6); }
            // The setter is private, so PLL_not_RDY can only be read from outside, while SPI_err
            // and ECC_err below stay writable.
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "PLL_not_RDY");
                }
                WriteToReg(value, 6);
            }
        }
        public int SPI_err
        {
            get { return ReadFromReg(4); }
            // Unlike its neighbouring status bits, this has a public setter, so outside code can
            // write 0 or 1 here.
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "SPI_err");
                }
                WriteToReg(value, 4);
            }
        }
        public int ECC_err
        {
            get { return ReadFromReg(3); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "ECC_err");
                }
                WriteToReg(value, 3);
            }
        }
        public int Not_equal
        {
            get { return ReadFromReg(2); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Not_equal");
                }
                WriteToReg(value, 2);
            }
        }
        public int nReady2
        {
            get { return ReadFromReg(1); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "nReady2");
                }
                WriteToReg(value, 1);
            }
        }
        public int nReady1
        {
            get { return ReadFromReg(0); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "nReady1");
                }
                WriteToReg(value, 0);
            }
        }

        /// <summary>
        /// Address 4 goes to the base before this body runs, and the private setters are reachable
        /// here because this is their declaring class.
        /// </summary>
        public Mode_stat() : base("Mode_stat", 4)
        {
            // Defaults go from position 0 upward: nReady1, nReady2 and PLL_not_RDY start at 1,
            // Sample_src at 3, and every other field at 0.
            nReady1 = 1;
            nReady2 = 1;
            Not_equal = 0;
            ECC_err = 0;
            SPI_err = 0;
            PLL_not_RDY = 1;
            Sample_src = 3;
            CONV1_en = 0;
            CONV2_en = 0;
            Mode = 0;
            SPI_CRC_en = 0;
        }
    }
}
