/*
 * Models a channel control register with five single-bit flags at positions 15, 14, 13, 10 and 9.
 * It also has three multi-bit fields: Ex_source at 11–12, Sensor_mode at 6–7 and LBW at 0–4, while
 * positions 5 and 8 have no property. Every setter range-checks the value and throws
 * RegInputException before calling WriteToReg. The abstract base fixes layout and defaults;
 * C1Cntrl and C2Cntrl supply name and address, and C1Cntrl also narrows Ex_source through an
 * override.
 */
namespace Fenbevel.Registers
{
    public abstract class CxCntrl : BaseRegister
    {
        public int Ex_on
        {
            get { return ReadFromReg(15); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Ex_on");
                }
                WriteToReg(value, 15);
            }
        }
        public int Ex_amp
        {
            get { return ReadFromReg(14); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Ex_amp");
                }
                WriteToReg(value, 14);
            }
        }
        public int Ex_recovery_en
        {
            get { return ReadFromReg(13); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Ex_recovery_en");
                }
                WriteToReg(value, 13);
            }
        }
        /// <summary>
        /// Virtual so a channel subclass can narrow the accepted range; here it is 0..3, the full
        /// span of the two positions 11 and 12.
        /// </summary>
        public virtual int Ex_source
        {
            get { return ReadFromReg(11, 12); }
            set
            {
                if (value < 0 || value > 3)
                {
                    throw new RegInputException(this.Name, "Ex_source");
                }
                WriteToReg(value, 11, 12);
            }
        }
        public int DC_carrier
        {
            get { return ReadFromReg(10); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "DC_carrier");
                }
                WriteToReg(value, 10);
            }
        }
        public int DC_correction
        {
            get { return ReadFromReg(9); }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "DC_correction");
                }
                WriteToReg(value, 9);
            }
        }
        public int Sensor_mode
        {
            get { return ReadFromReg(6, 7); }
            set
            {
                if (value < 0 || value > 3)
                {
                    throw new RegInputException(this.Name, "Sensor_mode");
                }
                WriteToReg(value, 6, 7);
            }
        }
        public int LBW
        {
            // Five positions, 0 to 4, match the 0..31 range checked below, so 32 throws.
            get { return ReadFromReg(0, 4); }
            set
            {
                if (value < 0 || value > 31)
                {
                    throw new RegInputException(this.Name, "LBW");
                }
                WriteToReg(value, 0, 4);
            }
        }

        /// <summary>
        /// Defaults are written in order from the lowest field to the highest.
        /// </summary>
        public CxCntrl(string name, byte addr) : base(name, addr)
        {
            LBW = 4;
            Sensor_mode = 0;
            DC_correction = 1;
            DC_carrier = 0;
            // Ex_source is virtual, and C# dispatches a virtual call made from a base constructor
            // to the override, so for C1Cntrl this write already runs the 0..1 check; 0 passes
            // both checks.
            Ex_source = 0;
            Ex_recovery_en = 1;
            Ex_amp = 1;
            Ex_on = 1;
        }
    }

    public class C1Cntrl : CxCntrl
    {
        /// <summary>
        /// Channel 1 takes only 0 or 1, however the object is referenced.
        /// </summary>
        public override int Ex_source
        {
            get { return ReadFromReg(11, 12); }
            set
            {
                // Values 2 and 3, which C2Cntrl accepts, throw here before WriteToReg is reached.
                if(value < 0 || value > 1)
                {
                    throw new RegInputException(this.Name, "Ex_source");
                }
                WriteToReg(value, 11, 12);
            }
        }

        /// <summary>
        /// Channel 1 uses address 24, and channel 2 below uses 88, which is 24 plus 64.
        /// </summary>
        public C1Cntrl() : base("C1Cntrl", 24) { ; }
    }

    public class C2Cntrl : CxCntrl
    {
        public C2Cntrl() : base("C2Cntrl", 88) { ; }
    }
}
