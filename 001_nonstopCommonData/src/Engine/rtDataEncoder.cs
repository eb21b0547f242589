/*
 * Builds a byte stream by appending each value to a growing List<Byte>. Numeric and bool values go
 * through BitConverter.GetBytes and then Write, which reverses the bytes on a big-endian machine
 * so the output is little-endian. Strings get a UInt16 byte-length prefix, and GetBuffer copies
 * the accumulated bytes out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace nonstopCommon.Data.Engine 
{
    public class rtDataEncoder : IDisposable 
    {
        #region 생성자, 파괴자

        ~rtDataEncoder()
        {
            Dispose(false);
        }
        
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_listBuffer.Clear();
                m_listBuffer = null;
            }
        }
        
        public void Dispose() 
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
        
        #region Reset

        /// <summary>
        /// Clear empties the list but keeps its capacity, so a reused encoder does not reallocate
        /// for a message of similar size.
        /// </summary>
        public void Reset()
        {
            m_listBuffer.Clear();
            m_bIsError = false;
        }

        /// <summary>
        /// Returns a new array on every call; later writes do not appear in it.
        /// </summary>
        public Byte[] GetBuffer()
        {
            return m_listBuffer.ToArray();
        }

        public Int32 GetFillBufferSize()
        {
            return m_listBuffer.Count;
        }

        #endregion
        
        #region Write
               
        public void WriteLong(ref Int64 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteULong(ref UInt64 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteInt(ref Int32 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteUInt(ref UInt32 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteShort(ref Int16 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteUShort(ref UInt16 data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteDouble(ref Double data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteFloat(ref float data)
        {
            Write(BitConverter.GetBytes(data));
        }

        public void WriteByte(ref byte data)
        {
            m_listBuffer.Add( data );
        }

        /// <summary>
        /// BitConverter.GetBytes(bool) gives a single byte: 1 for true, 0 for false.
        /// </summary>
        public void WriteBool(ref Boolean data)
        {
            Write(BitConverter.GetBytes(data));
        }

        /// <summary>
        /// A string under 2000 UTF-8 bytes is written as its length, then its bytes: "héllo" is 6
        /// bytes, so it goes out as 06 00 followed by those bytes. At 2000 bytes or more, only a
        /// zero length is written and m_bIsError is set.
        /// </summary>
        public void WriteString(ref String data)
        {
            UInt16 lenth = 0;

            if (String.IsNullOrEmpty(data) == false)
            {
                var bytes = Encoding.UTF8.GetBytes(data);
                if (bytes.Length >= 2000)
                {
                    m_bIsError = true;
                    WriteUShort(ref lenth);
                }
                else
                {
                    lenth = (UInt16)bytes.Length;

                    WriteUShort(ref lenth);
                    m_listBuffer.AddRange(bytes);
                }
            }
            else
            {
                WriteUShort(ref lenth);
            }
        }
        
        /// <summary>
        /// Reverses in place the array that each caller just obtained from GetBytes.
        /// </summary>
        private void Write(byte[] data)
        {
            if (BitConverter.IsLittleEndian == false)
            {
                Array.Reverse(data);
            }
           
            m_listBuffer.AddRange(data.ToList());
        }

        #endregion
        
        #region 맴버 변수

        /// <summary>
        /// Its Count is the fill size reported by GetFillBufferSize.
        /// </summary>
        private List<Byte> m_listBuffer = new List<Byte>();

        /// <summary>
        /// Set only by WriteString; Reset clears it.
        /// </summary>
        public Boolean m_bIsError = false;

        #endregion        
    }
}
