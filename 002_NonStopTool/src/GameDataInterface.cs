/*
 * GameDataInterface derives from Serializer, with a version hook that returns 0 and two
 * EncodeDecode methods that succeed only when the coder reports no error.
 */
using nonstopCommon.Data.Engine;
using UnityEngine;

public class GameDataInterface : Serializer
{
    public GameDataInterface()
    {
    }

    protected virtual int GetGameDataVersion()
    {
        return 0;
    }

    public override bool EncodeDecode(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder)
    {
        return !coder.HasError();
    }

    public virtual bool EncodeDecode_Version(ENCODEDECODE eEncodeDecode, rtDataEncodeDecode coder, GameData gameData)
    {
        return !coder.HasError();
    }
}
