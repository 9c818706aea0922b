/*
 * Models a mask register that has no channel subclasses, with six single-bit flags at positions 6,
 * 4, 3, 2, 1 and 0; position 5 and positions 7 to 15 have no property. Each flag is named after
 * the Mode_stat field at the same position with an MSK_ prefix. The setters accept only 0 or 1 and
 * throw RegInputException otherwise. The constructor passes the name and address 6 to the base and
 * sets every flag to 1.
 */
namespace Fenbevel.Registers
{
    public class Mask : BaseRegister
    {
        /// <summary>
        /// Position 6 is used, while position 5 is skipped, as it is in Mode_stat.
        /// </summary>
        public int MSK_PLL_not_RDY
        {
            get { return ReadFromReg(6); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_PLL_not_RDY");
                }
                WriteToReg(value, 6);
            }
        }
        public int MSK_SPI_err
        {
            get { return ReadFromReg(4); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_SPI_err");
                }
                WriteToReg(value, 4);
            }
        }
        public int MSK_ECC_err
        {
            get { return ReadFromReg(3); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_ECC_err");
                }
                WriteToReg(value, 3);
            }
        }
        public int MSK_Not_equal
        {
            get { return ReadFromReg(2); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_Not_equal");
                }
                WriteToReg(value, 2);
            }
        }
        public int MSK_nReady2
        {
            get { return ReadFromReg(1); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_nReady2");
                }
                WriteToReg(value, 1);
            }
        }
        public int MSK_nReady1
        {
            get { return ReadFromReg(0); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_nReady1");
                }
                WriteToReg(value, 0);
            }
        }

        /// <summary>
        /// The class is concrete, not abstract, so it is constructed directly with a fixed name and
        /// address.
        /// </summary>
        public Mask() : base("Mask", 6)
        {
            // Defaults go from position 0 upward, and all of them are 1.
            MSK_nReady1 = 1;
            MSK_nReady2 = 1;
            MSK_Not_equal = 1;
            MSK_ECC_err = 1;
            MSK_SPI_err = 1;
            MSK_PLL_not_RDY = 1;
        }
    }
}
