/*
 * Abstract base whose subclasses run one protocol data encode or decode step chosen by
 * eEncodeDecode.
 */
using nonstopCommon.Data.Engine;
using Newtonsoft.Json;

public abstract class Serializer
{

    //! [DeEncode] 프로토콜 데이터의 Encode/Decode 
    public abstract bool EncodeDecode(nonstopCommon.Data.Engine.ENCODEDECODE eEncodeDecode, nonstopCommon.Data.Engine.rtDataEncodeDecode coder);
}
