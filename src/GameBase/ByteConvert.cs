/*
 * Static helpers that turn bools, shorts, ints, longs and strings into byte arrays and back, plus
 * a check that unwraps a length-framed packet. Number conversions go through BitConverter, so they
 * use the machine's byte order, read exactly 2, 4 or 8 bytes from startIndex, and throw if the
 * array is too short. Strings are stored as a 2-byte length followed by UTF-16 bytes.
 */
using UnityEngine;
using System.Text;
using System;

namespace GameBase
{
    /// <summary>
    /// Byte和其他型別轉換類別
    /// </summary>
    class ByteConvert
    {

        #region Bool/Byte Convert

        /// <summary>
        /// 將Byte值轉換為Bool值
        /// </summary>
        public static bool ByteToBool(byte bt)
        {
            // Only a byte of exactly 1 reads as true; 0, 2 and 255 all read as false.
            return bt == 1;
        }

        /// <summary>
        /// 將Bool值轉換為Byte值
        /// </summary>
        public static byte BoolToByte(bool value)
        {
            return value ? (byte)1 : (byte)0;
        }

        #endregion

        #region Long/Byte Convert

        /// <summary>
        /// 將Byte值轉換為Long值
        /// </summary>
        public static long ByteToLong(byte[] bt, int startIndex)
        {
            return BitConverter.ToInt64(bt, startIndex);
        }

        /// <summary>
        /// 將Long值轉換為Byte值
        /// </summary>
        public static byte[] LongToByte(long value)
        {
            return BitConverter.GetBytes(value);
        }

        #endregion

        #region Int/Byte Convert

        /// <summary>
        /// 將Byte值轉換為Int值
        /// </summary>
        public static int ByteToInt(byte[] bt, int startIndex)
        {
            return BitConverter.ToInt32(bt, startIndex);
        }

        /// <summary>
        /// 將Int值轉換為Byte值
        /// </summary>
        public static byte[] IntToByte(int value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>
        /// 將Int值轉換為一個Short值長度的Byte值
        /// </summary>
        public static byte[] ShortToByte(int value)
        {
            // The cast keeps only the low 16 bits, so values outside the short range wrap; for
            // example, 40000 becomes -25536.
            short shortValue = (short)value;
            return BitConverter.GetBytes(shortValue);
        }

        #endregion

        #region Short/Byte Convert

        /// <summary>
        /// 將Byte值轉換為Short值
        /// </summary>
        public static short ByteToShort(byte[] bt, int startIndex)
        {
            return BitConverter.ToInt16(bt, startIndex);
        }

        #endregion

        #region String/Byte Convert

        /// <summary>
        /// 將Byte值轉換為String值
        /// </summary>
        public static string ByteToStringLen(byte[] bt, int startIndex)
        {
            // The prefix counts bytes, not characters. "AB" is stored as a length of 4 followed by
            // 4 UTF-16 bytes, 6 bytes in all, and decoding reads those 4 bytes starting at
            // startIndex + 2.
            short strlen = ByteToShort(bt, startIndex);
            return Encoding.Unicode.GetString(bt, startIndex + 2, strlen);
        }

        /// <summary>
        /// 將String值轉換為Byte值
        /// </summary>
        public static byte[] StringLenToByte(string value)
        {
            byte[] byteString = Encoding.Unicode.GetBytes(value);
            byte[] bytelength = ShortToByte(byteString.Length);
            byte[] newbyte = new byte[bytelength.Length + byteString.Length];

            int start = 0;
            Array.Copy(bytelength, 0, newbyte, start, bytelength.Length);
            start += bytelength.Length;
            Array.Copy(byteString, 0, newbyte, start, byteString.Length);
            return newbyte;
        }

        #endregion

        #region Common



        /// <summary>
        /// 將Int值轉換為Byte值
        /// </summary>
        public static byte[] StringLenToByte(int value)
        {
            return BitConverter.GetBytes(value);
        }



        /// <summary>
        /// Unwraps a frame laid out as [length L][L - 4 payload bytes][length L], each length a
        /// 4-byte int, where L counts the payload plus one length field. Returns 1 with the payload
        /// in data. Returns 0 if the array has 4 bytes or fewer, 2 if L is below 4 or runs past the
        /// end, and 3 if the trailing length differs; on any of these data stays null.
        /// </summary>
        public static int checkLenBytes(byte[] HadLenBytes, out byte[] data)
        {
            int state = 1;
            data = null;

            if (HadLenBytes.Length > 4)
            {
                int setLen = ByteToInt(HadLenBytes, 0);
                int startIndex = 4;

                if (setLen >= 4 && setLen <= HadLenBytes.Length - startIndex)
                {
                    // The trailer starts L bytes after the header. For a 3-byte payload L is 7, so
                    // the trailer is read from index 7 and the 11-byte frame ends exactly there;
                    // any bytes beyond it are ignored.
                    int setLen2 = ByteToInt(HadLenBytes, startIndex + setLen - 4); 
                    if (setLen == setLen2)
                    {
                        data = new byte[setLen - 4];
                        Array.Copy(HadLenBytes, startIndex, data, 0, setLen - 4);
                    }
                    else
                    {
                        state = 3;
                    }
                }
                else
                {
                    state = 2;
                }
            }
            else
            {
                state = 0;
            }

            return state;
        }
        


        #endregion

    }
}
