/*
 * Byte helpers for the Modbus layer: a CRC-16 over a frame, conversion of byte arrays to hex text,
 * and conversion of COM-style arrays to byte[].
 */
using System;
using System.Text;
using System.Globalization;

namespace DRAVEVIO.COMDTM.MODBUS
{
    static class ModbusUtility
    {        
        /// <summary>
        /// Modbus CRC-16 of a frame (initial value 0xFFFF, polynomial 0xA001), low byte first.
        /// </summary>
        public static byte[] CalculateCrc(byte[] data)
        {
            // For an empty array the loop never runs and the result is FF FF.
            UInt16 crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (UInt16)((crc >> 1) ^ 0xA001) : (UInt16)(crc >> 1);
                }
            }
            return new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }
        /// <summary>
        /// Splits the value into base-16 digits, lowest first, into tempAr, then prints four digits
        /// highest first, always giving four characters. Example: 419 gives digit 3 and quotient
        /// 26, which splits into 10 and 1. tempAr is then 3,10,1,0 and the result is "01A3".
        /// </summary>
        private static string IntegerToHexString(UInt16 DecVal)
        {
            int Temp1, Temp2, count;
            int Rem = 0;
            string strHexString;
            byte[] tempAr = new byte[4];
            count = 0;
            while (Rem == 0)
            {
                Temp1 = Convert.ToInt32(DecVal % 16);
                Temp2 = Convert.ToInt32(DecVal / 16);
                if (Temp2 < 16)
                {
                    tempAr[count] = Convert.ToByte(Temp1);
                    tempAr[count + 1] = Convert.ToByte(Temp2);
                    Rem = 1;
                }
                else
                {
                    tempAr[count] = Convert.ToByte(Temp1);
                    DecVal = Convert.ToUInt16(Temp2);
                }
                count = count + 1;
            }
            strHexString = tempAr[3].ToString("X", CultureInfo.InvariantCulture) + tempAr[2].ToString("X", CultureInfo.InvariantCulture) + tempAr[1].ToString("X", CultureInfo.InvariantCulture) + tempAr[0].ToString("X", CultureInfo.InvariantCulture);
            return strHexString;
        }      
         /// <summary>
         /// Two uppercase hex digits per byte, with single digits padded by a zero, so {0x0A, 0xFF}
         /// gives "0AFF".
         /// </summary>
         public static string ByteArrayToString(byte[] bytDataArray)
        {
            string strData;
            string strResult = "";
            if (bytDataArray.Length == 0)
            {
                strResult = "";
                return strResult;
            }
            for (int i = 0; i < bytDataArray.Length; i++)
            {
                strData = bytDataArray[i].ToString("X", CultureInfo.InvariantCulture);
                if (strData.Length == 1)
                    strData = "0" + strData;
                strResult = strResult + strData;
            }
            return strResult;
        }               
        /// <summary>
        /// Gives the same text as ByteArrayToString through the X2 format; a null array gives an
        /// empty string.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytArray)
        {
            StringBuilder strBuilder = new StringBuilder("");
            if (bytArray != null)
            {
                for (int i = 0; i < bytArray.Length; ++i)
                {
                    strBuilder.Append(bytArray[i].ToString("X2", CultureInfo.InvariantCulture));
                }
            }
            return strBuilder.ToString();
        }
        /// <summary>
        /// Each element is unboxed with a cast to byte, which throws InvalidCastException for
        /// elements of any other type.
        /// </summary>
        public static byte[] ArrayToByteArray(Array arr)
        {
            byte[] byteArray = new byte[arr.Length];
            for (int i = 0; i < arr.Length; i++)
            {
                byteArray[i] = (byte)(arr.GetValue(i));
            }
            return byteArray;
        }
    }
}
