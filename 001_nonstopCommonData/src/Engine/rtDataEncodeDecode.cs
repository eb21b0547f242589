/*
 * Pairs one encoder and one decoder so that a single routine can both serialize and deserialize a
 * message. Every EncodeDecode overload writes the value through the encoder when given
 * ENCODEDECODE.Encode; otherwise it reads into the same ref variable through the decoder. Values
 * carry no tags, so a message decodes correctly only if its fields are visited in the same order
 * and with the same types as when it was encoded. Arrays go out as an Int16 count followed by
 * elements, strings as a UInt16 byte length followed by UTF-8, and DateTime and enums as Int64 and
 * Int32. Short input and oversize strings do not throw; they raise the parts' error flags, which
 * HasError reports.
 */
using System;
using Newtonsoft.Json;

namespace nonstopCommon.Data.Engine 
{
    public class rtDataEncodeDecode : IDisposable 
    {
        #region 생성자, 파괴자

        ~rtDataEncodeDecode()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes both parts and then nulls them. After this, only HasError tolerates the null
        /// fields; every other member dereferences them.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_dataDecoder.Dispose();
                m_dataEncoder.Dispose();

                m_dataDecoder = null;
                m_dataEncoder = null;
            }
        }

        public void Dispose() 
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region App 개방 인터페이스

        /// <summary>
        /// Empties the encoder's output and clears the decoder's buffer, cursor and error flag.
        /// Call it before SetDecodeBuffer, not after, because resetting drops a buffer that was
        /// just set.
        /// </summary>
        public void ReSet()
        {
            m_dataDecoder.Reset();
            m_dataEncoder.Reset();
        }

        /// <summary>
        /// True if either part has failed since its last reset. For the decoder that means a read
        /// past the fill size; for the encoder, a string of 2000 or more UTF-8 bytes. The null
        /// checks let it run after Dispose.
        /// </summary>
        public Boolean HasError()
        {
            if (m_dataDecoder != null && m_dataDecoder.m_bIsError == true) return true;
            else if (m_dataEncoder != null && m_dataEncoder.m_bIsError == true) return true;
            
            return false;
        }

        /// <summary>
        /// Returns the same array given to SetDecodeBuffer, with the declared fill size rather than
        /// the array's Length.
        /// </summary>
        public void GetDecodeInfo(out Byte[] buffer, out Int32 nSize)
        {
            buffer = m_dataDecoder.GetBuffer();
            nSize = m_dataDecoder.GetFillBufferSize();
        }

        /// <summary>
        /// buffer is a fresh copy of the encoder's bytes, so nSize always equals buffer.Length and
        /// later writes do not change it.
        /// </summary>
        public void GetEncodeInfo(out byte[] buffer, out int nSize)
        {
            buffer = m_dataEncoder.GetBuffer();
            nSize = m_dataEncoder.GetFillBufferSize();
        }

        /// <summary>
        /// The decoder keeps a reference to buffer and reads at most nSize bytes. Its cursor and
        /// error flag are not reset here.
        /// </summary>
        public Boolean SetDecodeBuffer(byte[] buffer, Int32 nSize)
        {
            return m_dataDecoder.SetData(buffer, nSize);
        }

        #endregion

        #region EncodeDecode

        /// <summary>
        /// Every scalar overload dispatches the same way: Encode appends the value, and any other
        /// direction reads the next value into data. If the bytes run out, data is overwritten with
        /// 0.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int64 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteLong(ref data);
            else m_dataDecoder.ReadLong(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt64 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteULong(ref data);
            else m_dataDecoder.ReadULong(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int32 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteInt(ref data);
            else m_dataDecoder.ReadInt(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt32 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteUInt(ref data);
            else m_dataDecoder.ReadUInt(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int16 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteShort(ref data);
            else m_dataDecoder.ReadShort(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt16 data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteUShort(ref data);
            else m_dataDecoder.ReadUShort(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Double data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteDouble(ref data);
            else m_dataDecoder.ReadDouble(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref float data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteFloat(ref data);
            else m_dataDecoder.ReadFloat(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref byte data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteByte(ref data);
            else m_dataDecoder.ReadByte(ref data);
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Boolean data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteBool(ref data);
            else m_dataDecoder.ReadBool(ref data);
        }

        /// <summary>
        /// Encoding null or "" writes a zero length, so both decode as "". A string of 2000 or more
        /// UTF-8 bytes also writes a zero length and raises the encoder's error flag, so it too
        /// decodes as "".
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref String data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode) m_dataEncoder.WriteString(ref data);
            else m_dataDecoder.ReadString(ref data);
        }

        /// <summary>
        /// ToBinary packs ticks and Kind into one Int64, so FromBinary restores both from 8 bytes.
        /// If the read fails, decodeData stays 0 and data becomes DateTime.MinValue.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref DateTime data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                Int64 encodeData = data.ToBinary();
                m_dataEncoder.WriteLong(ref encodeData);
            }
            else
            {
                Int64 decodeData = 0;
                m_dataDecoder.ReadLong(ref decodeData);

                data = DateTime.FromBinary(decodeData);
            }
        }

        #endregion

        #region Enum 지원

        /// <summary>
        /// Enums travel as Int32, with Convert.ToInt32 supplying the numeric value on encode. On
        /// decode, the integer read is turned into decimal text, for example 7 becomes "7", and
        /// handed to dataStringToenum.GetStringToEnum&lt;T&gt; to produce the result. A non-enum
        /// struct such as int throws InvalidOperationException in either direction before anything
        /// is written or read.
        /// </summary>
        public void EncodeDecodeEnum<T>(ENCODEDECODE eEncodeDecode, ref T data) where T : struct, IConvertible
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                Type type = typeof(T);

                if (type.IsEnum == true)
                {
                    Int32 intData = Convert.ToInt32 (data);
                    m_dataEncoder.WriteInt(ref intData);
                }
                else if (type.IsClass == true) { }
                else throw new InvalidOperationException("EncodeDecodeEnum 열거체가 아닌 값이 들어 왔습니다."); 
            }
            else 
            {
                Type type = typeof(T);

                if (type.IsEnum == true)
                {
                    Int32 intData= 0 ;
                    m_dataDecoder.ReadInt(ref intData);

                    data = dataStringToenum.GetStringToEnum<T>(intData.ToString());
                }
                else if (type.IsClass == true) { }
                else throw new InvalidOperationException("EncodeDecodeEnum 열거체가 아닌 값이 들어 왔습니다."); 
            }
        }

        /// <summary>
        /// Uses the same layout as the other array overloads: an Int16 count, then one Int32 per
        /// element. Each element is converted as in the single-value overload above.
        /// </summary>
        public void EncodeDecodeEnum<T>(ENCODEDECODE eEncodeDecode, ref T[] data) where T : struct, IConvertible
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                Type type = typeof(T);

                if (type.IsEnum == true)
                {
                    CheckArrayCount(data);
                    Int16 count = data == null ? (short)0 : (short)data.Length;
                    m_dataEncoder.WriteShort(ref count);
                    if (count == 0) return;

                    foreach (T eachData in data)
                    {
                        Int32 intData = Convert.ToInt32(eachData);
                        m_dataEncoder.WriteInt(ref intData);
                    }
                }
                else if(type.IsClass == true) { }
                else throw new InvalidOperationException("EncodeDecodeEnum 열거체가 아닌 값이 들어 왔습니다.");
            }
            else
            {
                Type type = typeof(T);

                if (type.IsEnum == true)
                {
                    var  count = (Int16)0;
                    m_dataDecoder.ReadShort(ref count);
                    // A zero count leaves data as the caller passed it, whether null or an
                    // existing array.
                    if (count == 0) return;

                    data = new T[count];
                    for (Int16 i = 0; i < count; i++)
                    {
                        Int32 value = 0;
                        m_dataDecoder.ReadInt(ref value);

                        data[i] = dataStringToenum.GetStringToEnum<T>(value.ToString());
                    }
                }
                else if(type.IsClass == true) { }
                else throw new InvalidOperationException("EncodeDecodeEnum 열거체가 아닌 값이 들어 왔습니다."); 
            }
        }

        #endregion

        #region nonstop 전용 처리용

        /// <summary>
        /// Unlike EncodeDecodeEnum, decoding casts the Int32 straight to rtDataEnum.TABLE without
        /// going through text. Any integer is therefore accepted, whether or not it names a member.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref rtDataEnum.TABLE data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                Int32 intData = Convert.ToInt32(data);
                m_dataEncoder.WriteInt(ref intData);
            }
            else
            {
                Int32 intData = 0;
                m_dataDecoder.ReadInt(ref intData);

                data = (rtDataEnum.TABLE)intData;
            }
        }

        #endregion

        #region array 지원

        /// <summary>
        /// The count is written as an Int16, so a longer array cannot be encoded.
        /// </summary>
        private static void CheckArrayCount(Array data)
        {
            // Int16.MaxValue is 32767, so a 32767-element array passes and a 32768-element one
            // throws before any byte is written. This keeps the later cast to short from wrapping
            // to a negative count.
            if (data != null && data.Length > Int16.MaxValue) throw new InvalidOperationException("Array length exceeds the Int16 count range.");
        }

        /// <summary>
        /// Encoding writes the count and then each element; null and empty both write count 0 and
        /// nothing more. Decoding reads the count and, when it is 0, returns without touching data,
        /// so an existing array is kept rather than replaced by an empty one. Three elements encode
        /// to 2 + 3×8 = 26 bytes.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int64[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    Int64 value = each;
                    m_dataEncoder.WriteLong(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                // A failed count read also yields 0 and returns here, with the decoder's error
                // flag set.
                if (count == 0) return;

                data = new Int64 [count];
                for (Int16 i = 0; i < count; i++)
                {
                    Int64 value = 0;
                    // If the buffer ends partway through, the remaining reads fail, their slots
                    // hold 0 and the loop still runs to count.
                    m_dataDecoder.ReadLong(ref value);

                    data[i] = value;
                }
            }
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt64[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    UInt64 value = each;
                    m_dataEncoder.WriteULong(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new UInt64[count];
                for (Int16 i = 0; i < count; i++)
                {
                    UInt64 value = 0;
                    m_dataDecoder.ReadULong(ref value);

                    data[i] = value;
                }
            }
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int32[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    Int32 value = each;
                    m_dataEncoder.WriteInt(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new Int32[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Int32 value = 0;
                    m_dataDecoder.ReadInt(ref value);

                    data[i] = value;
                }
            }
        }

        /// <summary>
        /// Same layout as the Int64[] overload, with 4 bytes per element: two elements take 2 + 8 =
        /// 10 bytes.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt32[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    UInt32 value = each;
                    m_dataEncoder.WriteUInt(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new UInt32[count];
                for (Int16 i = 0; i < count; i++)
                {
                    UInt32 value = 0;
                    m_dataDecoder.ReadUInt(ref value);

                    data[i] = value;
                }
            }
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Int16[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    Int16 value = each;
                    m_dataEncoder.WriteShort(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new Int16[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Int16 value = 0;
                    m_dataDecoder.ReadShort(ref value);

                    data[i] = value;
                }
            }
        }

        /// <summary>
        /// The count is still a signed Int16 even though the elements are UInt16.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref UInt16[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    UInt16 value = each;
                    m_dataEncoder.WriteUShort(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new UInt16[count];
                for (Int16 i = 0; i < count; i++)
                {
                    UInt16 value = 0;
                    m_dataDecoder.ReadUShort(ref value);

                    data[i] = value;
                }
            }
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref Double[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    Double value = each;
                    m_dataEncoder.WriteDouble(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new Double[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Double value = 0;
                    m_dataDecoder.ReadDouble(ref value);

                    data[i] = value;
                }
            }
        }

        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref float[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    float value = each;
                    m_dataEncoder.WriteFloat(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                // float and Single are the same type, so this array matches the ref parameter.
                data = new Single[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Single value = 0;
                    m_dataDecoder.ReadFloat(ref value);

                    data[i] = value;
                }
            }
        }

        /// <summary>
        /// Each element is appended through WriteByte, so n bytes take 2 + n in the output.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref byte[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    byte value = each;
                    m_dataEncoder.WriteByte(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new Byte[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Byte value = 0;
                    m_dataDecoder.ReadByte(ref value);

                    data[i] = value ;
                }
            }
        }

        /// <summary>
        /// Each element takes one byte, so an array of n bools encodes to 2 + n bytes.
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref bool[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    bool value = each;
                    m_dataEncoder.WriteBool(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new Boolean[count];
                for (Int16 i = 0; i < count; i++)
                {
                    Boolean value = false;
                    m_dataDecoder.ReadBool(ref value);

                    data[i] = value;
                }
            }
        }

        /// <summary>
        /// Each element carries its own UInt16 length prefix, so a null element encodes like "" and
        /// decodes as "".
        /// </summary>
        public void EncodeDecode(ENCODEDECODE eEncodeDecode, ref string[] data)
        {
            if (eEncodeDecode == ENCODEDECODE.Encode)
            {
                CheckArrayCount(data);
                Int16 count = data == null ? (short)0 : (short)data.Length;
                m_dataEncoder.WriteShort(ref count);
                if (count == 0) return;

                foreach (var each in data)
                {
                    string value = each;
                    m_dataEncoder.WriteString(ref value);
                }
            }
            else
            {
                var count = (Int16)0;
                m_dataDecoder.ReadShort(ref count);
                if (count == 0) return;

                data = new String[count];
                for (Int16 i = 0; i < count; i++)
                {
                    String value = String.Empty;
                    // A failed element read leaves "" in that slot and raises the decoder's flag;
                    // the loop continues.
                    m_dataDecoder.ReadString(ref value);

                    data[i] = value;
                }
            }
        }

        #endregion
		
        #region 멤버 변수

        /// <summary>
        /// Both parts are created with the instance, and ReSet clears them together. The encoder's
        /// output and the decoder's input are separate buffers.
        /// </summary>
        private rtDataEncoder m_dataEncoder = new rtDataEncoder();
        private rtDataDecoder m_dataDecoder = new rtDataDecoder();

        #endregion        
    }
}
