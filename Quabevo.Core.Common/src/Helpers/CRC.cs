/*
 * Computes a 16-bit CRC with polynomial 0x1021 through the GetKey overloads and the reflected
 * CRC-32 through GetCRC32. Both GetKey overloads run the same bit loop, and one also reports
 * progress to a BackgroundWorker, so a change to one must be mirrored in the other to keep their
 * keys equal. GetCRC32 fills the shared static Crc32Table on first use through GetCRC32Table and
 * reads it afterwards.
 */
namespace Quabevo.Core.Common.Helpers
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// 系列号(CRC)算法辅助类
    /// </summary>
    public class CRC
    {
        /// <summary>
        /// Holds 256 CRC-32 remainders indexed by byte value; it stays null until GetCRC32Table
        /// first runs.
        /// </summary>
        protected static ulong[] Crc32Table;

        /// <summary>
        /// 计算CRC校验值(有进度条)
        /// </summary>
        public static int GetKey(byte[] data, BackgroundWorker worker)
        {
            // When data is non-empty, worker must be non-null with WorkerReportsProgress set,
            // since ReportProgress runs once per byte and BackgroundWorker throws otherwise.
            int mLength = data.Length;
            // Two appended zero bytes push 16 zero bits through after the data. The loop reads
            // indices 2 to data.Length+1, exactly to the end of this array, and an empty input
            // gives key 0.
            byte[] newData = new byte[data.Length + 2];
            data.CopyTo(newData, 0);

            int dataPosition = 0;
            int key = 0;

            // The first two bytes seed the 16-bit register, data1 high and data2 low; a one-byte
            // input gets a zero low byte.
            byte data1 = newData[dataPosition++];
            byte data2 = newData[dataPosition++];
            newData[mLength] = 0;
            newData[mLength + 1] = 0;

            int j;
            int progress = 0;
            while (--mLength >= 0)
            {
                // Taken after the decrement, so 4 bytes report 25, 50, 75 and then exactly 100 on
                // the last byte.
                int percentComplete = (int)((1 - (float)mLength / data.Length) * 100); //当前进度  
                if ((int.TryParse(percentComplete.ToString(), out progress)))
                {
                    worker.ReportProgress(progress);//报告进度 
                }

                byte data3 = newData[dataPosition++];
                // Each step shifts the window data1:data2:data3 left by one bit, XORing 0x1021
                // into data1:data2 when the bit leaving data1 was 1. For example, with data {0x00,
                // 0x01} the register 0x0001 reaches 0x8000 after 15 shifts; the 16th shift drops
                // that bit and XORs, giving 0x1021 = 4129.
                for (j = 0; j < 8; j++)
                {
                    if ((data1 & 0x80) >> 7 == 1)
                    {
                        data1 = (byte)(data1 << 1);

                        if ((data2 & 0x80) >> 7 == 1)
                        {
                            data1 = (byte)(data1 | 0x01);
                        }

                        data2 = (byte)(data2 << 1);
                        if ((((data3 & 0x80)) >> 7) == 1)
                        {
                            data2 = (byte)(data2 | 0x01);
                        }

                        data3 = (byte)(data3 << 1);
                        //异或0x1021
                        data1 = (byte)(data1 ^ 0x10);
                        data2 = (byte)(data2 ^ 0x21);
                    }
                    else
                    {
                        data1 = (byte)(data1 << 1);

                        if ((data2 & 0x80) >> 7 == 1)
                        {
                            data1 = (byte)(data1 | 0x01);
                        }

                        data2 = (byte)(data2 << 1);
                        if ((data3 & 0x80) >> 7 == 1)
                        {
                            data2 = (byte)(data2 | 0x01);
                        }

                        data3 = (byte)(data3 << 1);
                    }
                }
            }

            //得出最终校验值
            key = (data1 << 8) + data2;
            // Both halves are bytes, so the key lies in 0 to 65535.
            return key;
        }

        /// <summary>
        /// 计算CRC校验值
        /// </summary>
        public static int GetKey(byte[] data)
        {
            int mLength = data.Length;
            byte[] newData = new byte[data.Length + 2];
            data.CopyTo(newData, 0);

            int dataPosition = 0;
            int key = 0;

            byte data1 = newData[dataPosition++];
            byte data2 = newData[dataPosition++];
            newData[mLength] = 0;
            newData[mLength + 1] = 0;

            int j;
            // Runs data.Length times, once for each byte fed after the first two, including the
            // two appended zeros.
            while (--mLength >= 0)
            {
                byte data3 = newData[dataPosition++];
                for (j = 0; j < 8; j++)
                {
                    if ((data1 & 0x80) >> 7 == 1)
                    {
                        data1 = (byte)(data1 << 1);

                        if ((data2 & 0x80) >> 7 == 1)
                        {
                            data1 = (byte)(data1 | 0x01);
                        }

                        data2 = (byte)(data2 << 1);
                        if ((((data3 & 0x80)) >> 7) == 1)
                        {
                            data2 = (byte)(data2 | 0x01);
                        }

                        data3 = (byte)(data3 << 1);
                        //异或0x1021
                        data1 = (byte)(data1 ^ 0x10);
                        data2 = (byte)(data2 ^ 0x21);
                    }
                    else
                    {
                        data1 = (byte)(data1 << 1);

                        if ((data2 & 0x80) >> 7 == 1)
                        {
                            data1 = (byte)(data1 | 0x01);
                        }

                        data2 = (byte)(data2 << 1);
                        if ((data3 & 0x80) >> 7 == 1)
                        {
                            data2 = (byte)(data2 | 0x01);
                        }

                        data3 = (byte)(data3 << 1);
                    }
                }
            }

            //得出最终校验值
            key = (data1 << 8) + data2;
            return key;
        }

        /// <summary>
        /// 初始化CRC32校验表
        /// </summary>
        public static void GetCRC32Table()
        {
            if (Crc32Table == null)
            {
                Crc32Table = new ulong[256];
                for (var i = 0; i < 256; i++)
                {
                    var dwCrc = (ulong)i;
                    // Eight reflected shift-and-XOR steps give the remainder for byte value i;
                    // entry 0 stays 0.
                    for (var j = 8; j > 0; j--)
                    {
                        if ((dwCrc & 1) == 1)
                            dwCrc = (dwCrc >> 1) ^ 0xEDB88320;
                        else
                            dwCrc >>= 1;
                    }
                    Crc32Table[i] = dwCrc;
                }
            }
        }

        /// <summary>
        /// 获取CRC32校验值
        /// </summary>
        public static ulong GetCRC32(byte[] data)
        {
            GetCRC32Table();//初始化
            // The all-ones start and final inversion make this the standard CRC-32: ASCII
            // "123456789" gives 0xCBF43926, and an empty array gives 0.
            ulong Crc = 0xffffffff;
            int len = data.Length;
            for (var i = 0; i < len; i++)
            {
                // The low byte of the CRC XOR the next data byte selects the entry, so the index
                // is always 0 to 255 and the result fits in 32 bits.
                Crc = (Crc >> 8) ^ Crc32Table[(Crc & 0xFF) ^ data[i]];
            }
            return Crc ^ 0xffffffff; ;
        }
    }
}
