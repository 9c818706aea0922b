/*
 * Models a channel status register with NLock at position 15, the two-position quadrant at 13–14,
 * and nine single-bit flags at 9 down to 0, leaving 10 to 12 unused. Every setter is private, so
 * outside code can only read these fields, and within this class only the constructor writes them.
 * Each field shares its position with the MSK_ field of the same name in CxMask. C1Stat and C2Stat
 * supply names and addresses 20 and 84.
 */
namespace Fenbevel.Registers
{
    public abstract class CxStat : BaseRegister
    {
        public int NLock
        {
            get { return ReadFromReg(15); }
            // The setter is private, like every setter here, yet the range check still runs, so
            // the constructor's defaults must stay within it.
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "NLock");
                }
                WriteToReg(value, 15);
            }
        }
        public int quadrant
        {
            // Two positions, 13 and 14, give 0..3; any other value throws before WriteToReg.
            get { return ReadFromReg(13, 14); }
            private set
            {
                if (value < 0 || value > 3)
                {
                    throw new RegInputException(this.Name, "quadrant");
                }
                WriteToReg(value, 13, 14);
            }
        }
        public int EX_PH_OUT_RANGE
        {
            // Position 9 follows the gap at 10 to 12, the same gap CxMask leaves.
            get { return ReadFromReg(9); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "EX_PH_OUT_RANGE");
                }
                WriteToReg(value, 9);
            }
        }
        public int VEL_OVF
        {
            // VEL_OVF at 8 and C_LOOP_OVF at 7 pair with MSK_Vel_OVF and MSK_C_LOOP_OVF; the
            // letter case of the names differs, but the positions match.
            get { return ReadFromReg(8); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "VEL_OVF");
                }
                WriteToReg(value, 8);
            }
        }
        public int C_LOOP_OVF
        {
            get { return ReadFromReg(7); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "C_LOOP_OVF");
                }
                WriteToReg(value, 7);
            }
        }
        public int UIN_HIGH
        {
            get { return ReadFromReg(6); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "UIN_HIGH");
                }
                WriteToReg(value, 6);
            }
        }
        public int UIN_LOW
        {
            get { return ReadFromReg(5); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "UIN_LOW");
                }
                WriteToReg(value, 5);
            }
        }
        public int CORR_OVF
        {
            get { return ReadFromReg(4); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "CORR_OVF");
                }
                WriteToReg(value, 4);
            }
        }
        public int ADC_OVF
        {
            get { return ReadFromReg(3); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "ADC_OVF");
                }
                WriteToReg(value, 3);
            }
        }
        public int CLIP_COS
        {
            get { return ReadFromReg(2); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "CLIP_COS");
                }
                WriteToReg(value, 2);
            }
        }
        public int CLIP_SIN
        {
            get { return ReadFromReg(1); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "CLIP_SIN");
                }
                WriteToReg(value, 1);
            }
        }
        public int HW_NotRDY
        {
            // Position 0, the lowest; its mask counterpart, MSK_HW_NotRDY, is the one mask flag
            // that defaults to 0.
            get { return ReadFromReg(0); }
            private set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "HW_NotRDY");
                }
                WriteToReg(value, 0);
            }
        }

        /// <summary>
        /// Defaults are written from position 15 downward, the same order CxMask uses.
        /// </summary>
        public CxStat(string name, byte addr) : base(name, addr)
        {
            // NLock is the only field given a nonzero default, since quadrant and all eleven other
            // flags start at 0.
            NLock = 1;
            quadrant = 0;
            EX_PH_OUT_RANGE = 0;
            VEL_OVF = 0;
            C_LOOP_OVF = 0;
            UIN_HIGH = 0;
            UIN_LOW = 0;
            CORR_OVF = 0;
            ADC_OVF = 0;
            CLIP_COS = 0;
            CLIP_SIN = 0;
            HW_NotRDY = 0;
        }
    }

    /// <summary>
    /// Channel 1 uses address 20 and channel 2 uses 84, which is 20 plus 64.
    /// </summary>
    public class C1Stat : CxStat
    {
        public C1Stat() : base("C1Stat", 20) { ; }
    }

    public class C2Stat : CxStat
    {
        public C2Stat() : base("C2Stat", 84) { ; }
    }
}
