using System;
namespace Fenbevel
{
    /// <summary>
    /// Абстрактный класс регистра
    /// </summary>
    public abstract class BaseRegister
    {
        /// <summary>
        /// Имя регистра
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Адр регистра
        /// </summary>
        public byte Address { get; private set; }

        /// <summary>
        /// Данные в регистре
        /// </summary>
        public ushort Data { get; protected set; }

        /// <summary>
        /// Событие изменения данных в регистре
        /// </summary>
        public event Action<byte> RegUpdated;

        /// <summary>
        /// Основной конструктор
        /// </summary>
        /// <param name="name">Имя регистра</param>
        /// <param name="address">Адрес регистра</param>
        public BaseRegister (string name, byte address)
        {
            Address = address;
            Name = name;
        }
        public void LoadRegister (byte[] data)
        { ushort result=new ushort();
            // Byte order is big-endian: data[0] is the high byte, data[1] the low byte, so { 0x12,
            // 0x34 } gives 0x1234. The array needs at least two elements.
            result |= data[1];
            result=(ushort)(result | (data[0]<<8));
            Data = result;
            // The event argument is the register address, letting one handler tell registers
            // apart.
            if (RegUpdated!= null)
            {
                RegUpdated(Address);
            }
        }
        /// <summary>
        /// Метод загрузки данных в тригер
        /// </summary>
        /// <param name="data"></param>
        public void LoadRegister(ushort data)
        {
            Data = data;
            if (RegUpdated!= null)
            {
                RegUpdated(Address);
            }
        }

        /// <summary>
        /// Метод, вызывающий событие обновления данных в регистре.
        /// </summary>
        public void Update()
        {
            if (RegUpdated != null)
            {
                RegUpdated(Address);
            }
        }
        public byte[] GetSerialized()
        {
            // Three bytes in the order address, high byte, low byte, the same big-endian order
            // that LoadRegister(byte[]) reads.
            return new byte[] { Address, (byte)((Data & 65280) >> 8), (byte)((Data & 255)) };
        }

        public override string ToString()
        {
            // Fixed-width binary, 8 digits for the address and 16 for the data, so leading zeros
            // stay visible.
            return "Addr:" + Convert.ToString(Address, 2).PadLeft(8, '0') + " Data:" + Convert.ToString(Data, 2).PadLeft(16, '0');
        }


        /// <summary>
        /// Метод чтения части регистра
        /// </summary>
        /// <param name="firstbit">Индекс первого бита</param>
        /// <param name="lastbit">Индекс последнего бита</param>
        /// <returns>Целочисленное значение</returns>
        protected Int32 ReadFromReg(Int32 firstbit, Int32 lastbit)
        {
            Int32 buf = 0;
            UInt32 mask = 0;
            // Mask of (lastbit - firstbit + 1) low ones; e.g. firstbit 4, lastbit 6 gives 0b111,
            // shifted to 0x70. An empty range (lastbit < firstbit) leaves the mask zero and the
            // result zero.
            for (int i = 0, j = lastbit - firstbit + 1; i < j; i++) // формиование маски
            {
                mask |= (uint)(1 << i);
            }
            mask <<= firstbit;
            buf = Data & (Int32)mask;
            // The unsigned shift brings the field down to bit 0, so the result is the plain field
            // value.
            buf = (Int32)((UInt32)buf >> firstbit); // сдвиг в значимый участок
            return buf;
        }

        /// <summary>
        /// Метод чтения части регистра (читается только один бит)
        /// </summary>
        /// <param name="firstbit">Индекс бита</param>
        /// <returns>Логическое значение бита</returns>
        protected Int32 ReadFromReg(Int32 firstbit)
        {
            int buf = ReadFromReg(firstbit, firstbit);
            return buf;
        }

        /// <summary>
        /// Метод записи в часть регистра
        /// </summary>
        /// <param name="value">Записываемое значение</param>
        /// <param name="firstbit">Индекс первого бита</param>
        /// <param name="lastbit">Индекс последнего бита</param>
        protected void WriteToReg(Int32 value, Int32 firstbit, Int32 lastbit)
        {
            UInt32 mask = 0;
            for (int i = 0, j = lastbit - firstbit + 1; i < j; i++)// формиование маски
            {
                mask |= (uint)(1 << i);
            }
            // Writing does not raise RegUpdated; call Update afterwards so listeners see the new
            // Data.
            UInt32 temp = ((uint)value & mask);
            temp <<= firstbit;
            // Clears only the field bits, then ORs in the masked value, so bits outside the field
            // keep their state; extra high bits of value are dropped by the mask.
            Data = (ushort)((Data & ~(mask << firstbit)) | temp);
        }

        /// <summary>
        /// Метод записи только одного бита
        /// </summary>
        /// <param name="value">Записываемое значение</param>
        /// <param name="firstbit">Индекс первого бита</param>
        protected void WriteToReg(Int32 value, Int32 firstbit)
        {
            WriteToReg(value, firstbit, firstbit);
        }
    }
}
