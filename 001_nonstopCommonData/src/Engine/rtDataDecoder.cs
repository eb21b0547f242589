/*
 * Reads typed values one after another from a byte array supplied by the caller, using one shared
 * read cursor. SetData hands over the array and the number of valid bytes. Each Read method asks
 * ValidReadSize whether the value fits before that fill size. If it fits, the bytes at the cursor
 * are converted with BitConverter and the cursor advances. If it does not fit, the output is
 * zeroed, m_bIsError is raised and the cursor stays put. The flag stays raised until Reset, so a
 * caller can run a whole sequence of reads and check once at the end.
 */
using System;
using System.Text;

namespace nonstopCommon.Data.Engine 
{
    public class rtDataDecoder : IDisposable 
    {
        #region 생성자, 파괴자

        ~rtDataDecoder()
        {
            Dispose(false);
        }
        
        /// <summary>
        /// Only the disposing path does anything, and all it does is drop the buffer reference; the
        /// finalizer passes false.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_buffer = null;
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
        /// Returns the decoder to its empty state. Call it before SetData, because SetData neither
        /// rewinds the cursor nor clears the error flag.
        /// </summary>
        public void Reset()
        {
            m_buffer = null;
            m_nPosRead = 0;
            m_bIsError = false;
            m_nBufferFillSize = 0;
        }

        /// <summary>
        /// Keeps a reference to data, not a copy. nLength becomes the limit for every later read,
        /// so it should not exceed data.Length. Always returns true.
        /// </summary>
        public Boolean SetData(byte[] data, int nLength)
        {
            m_buffer = data;
            m_nBufferFillSize = nLength;
            return true;
        }

        public Byte[] GetBuffer()
        {
            return m_buffer;
        }

        public Int32 GetFillBufferSize()
        {
            return m_nBufferFillSize;
        }

        #endregion
       
        #region Read

        /// <summary>
        /// Every fixed-size read follows this pattern: zero the output so a failed read yields 0,
        /// check that the width fits, then convert at the cursor and advance by the width. With the
        /// cursor at 4 and a fill size of 10, only 6 bytes remain, so this 8-byte read fails and
        /// the cursor stays at 4.
        /// </summary>
        public void ReadLong(ref Int64 value)
        {
            value = 0;

            if (ValidReadSize(8) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToInt64(m_buffer, m_nPosRead);
                m_nPosRead += 8;
            }
        }

        public void ReadULong(ref UInt64 value)
        {
            value = 0;

            if (ValidReadSize(8) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToUInt64(m_buffer, m_nPosRead);
                m_nPosRead += 8;
            }
        }

        public void ReadInt(ref Int32 value)
        {
            value = 0;

            if (ValidReadSize(4) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToInt32(m_buffer, m_nPosRead);
                m_nPosRead += 4;
            }
        }

        public void ReadUInt(ref UInt32 value)
        {
            value = 0;

            if (ValidReadSize(4) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToUInt32(m_buffer, m_nPosRead);
                m_nPosRead += 4;
            }
        }

        public void ReadShort(ref Int16 value)
        {
            value = 0;

            if (ValidReadSize(2) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToInt16(m_buffer, m_nPosRead);
                m_nPosRead += 2;
            }
        }

        public void ReadUShort(ref UInt16 value)
        {
            value = 0;

            if (ValidReadSize(2) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToUInt16(m_buffer, m_nPosRead);
                m_nPosRead += 2;
            }
        }

        public void ReadDouble(ref Double value)
        {
            value = 0;

            if (ValidReadSize(8) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToDouble(m_buffer, m_nPosRead);
                m_nPosRead += 8;
            }
        }

        public void ReadFloat(ref float value)
        {
            value = 0;

            if (ValidReadSize(4) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToSingle(m_buffer, m_nPosRead);
                m_nPosRead += 4;
            }
        }

        public void ReadByte(ref byte value)
        {
            value = 0;

            if (ValidReadSize(1) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = m_buffer[m_nPosRead];
                m_nPosRead++;
            }
        }

        /// <summary>
        /// Any nonzero byte decodes as true, since BitConverter.ToBoolean only tests for zero.
        /// </summary>
        public void ReadBool(ref Boolean value)
        {
            value = false;

            if (ValidReadSize(1) == false)
            {
                m_bIsError = true;
            }
            else
            {
                value = BitConverter.ToBoolean(m_buffer, m_nPosRead);
                m_nPosRead++;
            }
        }

        /// <summary>
        /// Reads a UInt16 byte count, then that many UTF-8 bytes. For bytes 03 00 61 62 63 on a
        /// little-endian machine, the prefix gives 3, the result is "abc" and the cursor moves 5
        /// bytes.
        /// </summary>
        public void ReadString(ref String value)
        {
            value = "";
            UInt16 nStringSize = 0;

            ReadUShort(ref nStringSize);
            // This also returns when an earlier read had already raised the flag; in that case the
            // two prefix bytes are consumed but the body is not.
            if (m_bIsError == true) return;

            // When the body overruns the fill size, the cursor is left just after the prefix.
            if (ValidReadSize(nStringSize) == false)
            {
                m_bIsError = true;
            }
            else
            {
                if (nStringSize > 0)
                {
                    value = Encoding.UTF8.GetString(m_buffer, m_nPosRead, nStringSize);
                }
                 
                m_nPosRead += nStringSize;
            }
        }

        #endregion
        
        #region 버퍼 유효검사

        /// <summary>
        /// Raises m_bIsError itself, so even a probing call marks the decoder as failed. The UInt16
        /// size is widened to int before the addition: cursor 6 plus size 8 is 14, which exceeds a
        /// fill size of 10 and fails.
        /// </summary>
        public Boolean ValidReadSize(UInt16 size)
        {
            // 현재 값 + 리드하고자 하는 사이즈가 버퍼보다 클경우 문제임
            if (m_nPosRead + size > m_nBufferFillSize)
            {
                m_bIsError = true;
                return false;
            }

            return true;
        }

        #endregion

        #region 멤버 변수

        /// <summary>
        /// Only the first m_nBufferFillSize bytes of this array are treated as data.
        /// </summary>
        private Byte[]  m_buffer = null;
        /// <summary>
        /// Offset of the next byte to read; it moves only on successful reads.
        /// </summary>
        private Int32   m_nPosRead = 0;

        /// <summary>
        /// Public so rtDataEncodeDecode.HasError can poll it.
        /// </summary>
        public Boolean  m_bIsError = false;

        private Int32   m_nBufferFillSize = 0;
        #endregion        
    }
}
