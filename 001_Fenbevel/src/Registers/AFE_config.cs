/*
 * Models one configuration register as ten single-bit flags. Each flag is a property that reads
 * its position through ReadFromReg and writes it through WriteToReg, but only after rejecting
 * anything other than 0 or 1. Positions 15 and 14 and positions 7 down to 0 are mapped, and
 * positions 8 to 13 have no property here. The constructor passes the name and the value 2 to
 * BaseRegister, then writes each default through the flag's own setter, so the defaults pass the
 * same range check as outside writes.
 */
namespace Fenbevel.Registers
{
    public class AFE_config : BaseRegister
    {
        public int OSC_DIS
        {
            get { return ReadFromReg(15); }
            set
            {
                // Only 0 and 1 pass; 2 or -1 throws RegInputException naming OSC_DIS and this
                // register, and WriteToReg is not reached.
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "OSC_DIS");
                }
                WriteToReg(value, 15);
            }
        }
        public int OSC_BYP
        {
            get { return ReadFromReg(14); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "OSC_BYP");
                }
                WriteToReg(value, 14);
            }
        }
        /// <summary>
        /// DAC2_en sits at position 7, directly above DAC1_en at 6, just as OPA2_en and OPA1_en
        /// pair at 5 and 4.
        /// </summary>
        public int DAC2_en
        {
            get { return ReadFromReg(7); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "DAC2_en");
                }
                WriteToReg(value, 7);
            }
        }
        public int DAC1_en
        {
            get { return ReadFromReg(6); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "DAC1_en");
                }
                WriteToReg(value, 6);
            }
        }
        public int OPA2_en
        {
            get { return ReadFromReg(5); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "OPA2_en");
                }
                WriteToReg(value, 5);
            }
        }
        public int OPA1_en
        {
            get { return ReadFromReg(4); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "OPA1_en");
                }
                WriteToReg(value, 4);
            }
        }
        public int NDIFF_OFF
        {
            get { return ReadFromReg(3); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "NDIFF_OFF");
                }
                WriteToReg(value, 3);
            }
        }
        public int OFFSET_LOW
        {
            get { return ReadFromReg(2); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "OFFSET_LOW");
                }
                WriteToReg(value, 2);
            }
        }
        public int EXT_RES_iREF
        {
            get { return ReadFromReg(1); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "EXT_RES_iREF");
                }
                WriteToReg(value, 1);
            }
        }
        public int VREF_en
        {
            get { return ReadFromReg(0); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "VREF_en");
                }
                WriteToReg(value, 0);
            }
        }

        /// <summary>
        /// The base constructor runs before this body, so the setters below act on an already
        /// constructed base; a default outside 0..1 would throw here, at construction.
        /// </summary>
        public AFE_config() : base("AFE_config", 2)
        {
            // Defaults go lowest position first: positions 0, 1, 3, 4 and 5 are given 1, and
            // positions 2, 6, 7, 14 and 15 are given 0.
            VREF_en = 1;
            EXT_RES_iREF = 1;
            OFFSET_LOW = 0;
            NDIFF_OFF = 1;
            OPA1_en = 1;
            OPA2_en = 1;
            DAC1_en = 0;
            DAC2_en = 0;
            OSC_BYP = 0;
            OSC_DIS = 0;
        }
    }
}
