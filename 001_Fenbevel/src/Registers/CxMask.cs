/*
 * Models a channel mask register whose layout mirrors CxStat position for position. MSK_NLock sits
 * at 15, the two-position MSK_quadrant at 13–14, and nine single-bit flags at 9 down to 0, each
 * named after the CxStat field at the same position with an MSK_ prefix. Positions 10 to 12 have
 * no property. Every setter is public and range-checks before WriteToReg, throwing
 * RegInputException on a bad value. The abstract class fixes layout and defaults, and C1Mask and
 * C2Mask supply name and address.
 */
namespace Fenbevel.Registers
{
    public abstract class CxMask : BaseRegister
    {
        /// <summary>
        /// Position 15, the top one, which matches NLock in CxStat.
        /// </summary>
        public int MSK_NLock
        {
            get { return ReadFromReg(15); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_NLock");
                }
                WriteToReg(value, 15);
            }
        }
        /// <summary>
        /// Two positions, 13 and 14, so 0..3 are valid and 4 throws; this is the only
        /// multi-position field in the register.
        /// </summary>
        public int MSK_quadrant
        {
            get { return ReadFromReg(13, 14); }
            set
            {
                if (value < 0 || value > 3)
                {
                    throw new RegInputException(this.Name, "MSK_quadrant");
                }
                WriteToReg(value, 13, 14);
            }
        }
        /// <summary>
        /// Positions 10 to 12 are skipped, as in CxStat, so the single-bit flags resume at 9.
        /// </summary>
        public int MSK_EX_PH_HIGH
        {
            get { return ReadFromReg(9); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_EX_PH_HIGH");
                }
                WriteToReg(value, 9);
            }
        }
        public int MSK_Vel_OVF
        {
            get { return ReadFromReg(8); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_Vel_OVF");
                }
                WriteToReg(value, 8);
            }
        }
        public int MSK_C_LOOP_OVF
        {
            get { return ReadFromReg(7); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_C_LOOP_OVF");
                }
                WriteToReg(value, 7);
            }
        }
        public int MSK_UIN_HIGH
        {
            get { return ReadFromReg(6); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_UIN_HIGH");
                }
                WriteToReg(value, 6);
            }
        }
        public int MSK_UIN_LOW
        {
            get { return ReadFromReg(5); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_UIN_LOW");
                }
                WriteToReg(value, 5);
            }
        }
        public int MSK_CORR_OVF
        {
            get { return ReadFromReg(4); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_CORR_OVF");
                }
                WriteToReg(value, 4);
            }
        }
        public int MSK_ADC_OVF
        {
            get { return ReadFromReg(3); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_ADC_OVF");
                }
                WriteToReg(value, 3);
            }
        }
        public int MSK_CLIP_COS
        {
            get { return ReadFromReg(2); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_CLIP_COS");
                }
                WriteToReg(value, 2);
            }
        }
        public int MSK_CLIP_SIN
        {
            get { return ReadFromReg(1); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_CLIP_SIN");
                }
                WriteToReg(value, 1);
            }
        }
        /// <summary>
        /// Position 0; this is the only single-bit flag whose constructor default is 0.
        /// </summary>
        public int MSK_HW_NotRDY
        {
            get { return ReadFromReg(0); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "MSK_HW_NotRDY");
                }
                WriteToReg(value, 0);
            }
        }

        /// <summary>
        /// Defaults are written from position 15 downward, the reverse of the order CxCntrl uses.
        /// </summary>
        public CxMask(string name, byte addr) : base(name, addr)
        {
            // Every single-bit flag defaults to 1 except MSK_HW_NotRDY, and MSK_quadrant defaults
            // to 0; in CxStat, by contrast, NLock is the only nonzero default.
            MSK_NLock = 1;
            MSK_quadrant = 0;
            MSK_EX_PH_HIGH = 1;
            MSK_Vel_OVF = 1;
            MSK_C_LOOP_OVF = 1;
            MSK_UIN_HIGH = 1;
            MSK_UIN_LOW = 1;
            MSK_CORR_OVF = 1;
            MSK_ADC_OVF = 1;
            MSK_CLIP_COS = 1;
            MSK_CLIP_SIN = 1;
            MSK_HW_NotRDY = 0;
        }
    }

    /// <summary>
    /// C1Mask uses address 22 and C2Mask uses 86, 64 apart like every C1/C2 pair in these
    /// registers.
    /// </summary>
    public class C1Mask : CxMask
    {
        public C1Mask() : base("C1Mask", 22) { ; }
    }

    public class C2Mask : CxMask
    {
        public C2Mask() : base("C2Mask", 86) { ; }
    }
}
