/*
 * Models a PLL configuration register with three fields: ADC_cycle at positions 11–15 (0..31),
 * PLL_Q at 7–10 (0..15) and PLL_N at 0–6. Address 0 is passed to the base, and the constructor
 * writes the defaults 17, 0 and 10 from the top field down.
 */
namespace Fenbevel.Registers
{
    public class PLL_config : BaseRegister
    {
        public int ADC_cycle
        {
            get { return ReadFromReg(11, 15); }
            set
            {
                if (value < 0 || value > 31)
                {
                    throw new RegInputException(this.Name, "ADC_cycle");
                }
                WriteToReg(value, 11, 15);
            }
        }

        public int PLL_Q
        {
            get { return ReadFromReg(7, 10); }
            set
            {
                if (value < 0 || value > 15)
                {
                    throw new RegInputException(this.Name, "PLL_Q");
                }
                WriteToReg(value, 7, 10);
            }
        }

        public int PLL_N
        {
            get { return ReadFromReg(0, 6); }
            set
            {
                // PLL_N accepts 0 or 3..74: 1 and 2 fail the first test and 75 fails the second,
                // even though seven positions could hold up to 127.
                if ((value < 3 && value!= 0) || value > 74)
                {
                    throw new RegInputException(this.Name, "PLL_N");
                }
                WriteToReg(value, 0, 6);
            }
        }

        public PLL_config() : base("PLL_config", 0)
        {
            ADC_cycle = 17;
            PLL_Q = 0;
            PLL_N = 10;
        }
    }
}
