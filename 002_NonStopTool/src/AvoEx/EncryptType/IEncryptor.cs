/*
 * Contract for wrapping a T: SetValue stores one, ToSystemType reads it back.
 */
using UnityEngine;

namespace AvoEx.EncryptType
{
    public interface IEncryptor<T>
    {
        T ToSystemType();
        void SetValue(T value);
    }
}
