/*
 * Holds one 12-bit threshold, CMP_lth, passed to ReadFromReg/WriteToReg as positions 4 to 15 and
 * limited to 0..4095 to match; it is constructed with address 14 and default 1.
 */
namespace Fenbevel.Registers
{
    public class CMP_lh : BaseRegister
    {
        public int CMP_lth
        {
            get { return ReadFromReg(4, 15); }
            set
            {
                if (value < 0 || value > 4095)
                {
                    throw new RegInputException(this.Name, "CMP_lth");
                }
                WriteToReg(value, 4, 15);
            }
        }

        public CMP_lh() : base("CMP_lh", 14)
        {
            CMP_lth = 1;
        }
    }
}
