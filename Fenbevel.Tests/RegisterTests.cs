/*
 * Checks that register fields sit at fixed bit positions in the 16-bit Data word, that setters
 * refuse out-of-range values and leave Data as it was, and that status fields are read-only
 * through TypeDescriptor. It also checks that loading and serializing put the high byte first and
 * raise RegUpdated with the register address.
 */
using System;
using System.ComponentModel;
using Fenbevel;
using Fenbevel.Registers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenbevel.Tests
{
    public class RegisterTests
    {
        [Fact]
        public void FieldsSitAtTheirBitsAndWritingOneKeepsTheOthers()
        {
            // The default word holds 17 at bit 11 and 10 in the low bits. Writing PLL_Q = 15 adds
            // 15 << 7 and leaves the other fields as they were.
            var pll = new PLL_config();
            Assert.Equal((17 << 11) | 10, pll.Data);
            pll.PLL_Q = 15;
            Assert.Equal((17 << 11) | (15 << 7) | 10, pll.Data);
            Assert.Equal(1 << 4, new CMP_lh().Data);

            // An all-ones word reads back ADC_cycle as 31 and PLL_Q as 15, which are the full
            // widths of a 5-bit field and a 4-bit field.
            pll.LoadRegister((ushort)0xFFFF);
            Assert.Equal(31, pll.ADC_cycle);
            Assert.Equal(15, pll.PLL_Q);
            Assert.Equal(127, pll.PLL_N);
        }

        [Fact]
        public void ValueOutOfRangeIsRefusedAndLeavesTheRegister()
        {
            var pll = new PLL_config();
            pll.PLL_N = 0;
            // The message names both the field and the register. The Data check below shows that
            // none of the rejected writes changed the word left by PLL_N = 0.
            var error = Assert.Throws<RegInputException>(() => pll.PLL_N = 2);
            Assert.Contains("PLL_N в PLL_config", error.Message);
            Assert.Throws<RegInputException>(() => pll.PLL_N = 75);
            Assert.Throws<RegInputException>(() => pll.ADC_cycle = -1);
            Assert.Equal(17 << 11, pll.Data);
            Assert.Throws<RegInputException>(() => new C1KampS().KampS = 0);
        }

        [Fact]
        public void StatusAndMeasuredFieldsAreReadOnlyInTheEditor()
        {
            var mode = TypeDescriptor.GetProperties(new Mode_stat());
            Assert.True(mode["PLL_not_RDY"].IsReadOnly);
            Assert.False(mode["Mode"].IsReadOnly);
            Assert.True(mode["Data"].IsReadOnly);
            Assert.True(TypeDescriptor.GetProperties(new C1Stat())["NLock"].IsReadOnly);
            Assert.True(TypeDescriptor.GetProperties(new C2Coord())["Coordinate"].IsReadOnly);
        }

        [Fact]
        public void C1CntrlNarrowsExSourceToOneBit()
        {
            var c1 = new C1Cntrl();
            Assert.Throws<RegInputException>(() => c1.Ex_source = 2);
            // Through the descriptor the setter runs by reflection, so the exception may arrive
            // wrapped and any exception type is accepted. Ex_source must still read 0 afterwards.
            Assert.ThrowsAny<Exception>(() => TypeDescriptor.GetProperties(c1)["Ex_source"].SetValue(c1, 2));
            Assert.Equal(0, c1.Ex_source);

            var c2 = new C2Cntrl();
            // C2Cntrl keeps a two-bit Ex_source at bits 11 and 12, so it accepts 3.
            c2.Ex_source = 3;
            Assert.Equal(3 << 11, c2.Data & (3 << 11));
        }

        [Fact]
        public void LoadAndSerializeAreBigEndianAndRaiseRegUpdated()
        {
            var reg = new C1Zero();
            byte updated = 0;
            reg.RegUpdated += address => updated = address;
            // Bytes 0x12, 0x34 load as 0x1234. The serialized form puts address 28 in front.
            reg.LoadRegister(new byte[] { 0x12, 0x34 });
            Assert.Equal(0x1234, reg.Data);
            Assert.Equal(28, updated);
            Assert.Equal(new byte[] { 28, 0x12, 0x34 }, reg.GetSerialized());
        }
    }
}
