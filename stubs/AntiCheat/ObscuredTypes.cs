// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): values kept
// as they are, with the conversions and operators the scripts use; ObscuredPrefs' key and value
// encoding is a reversible form of this stand-in's own (XOR with the key, then Base64).
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int hiddenValue;
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { hiddenValue = value }; }
        public static implicit operator int(ObscuredInt value) { return value.hiddenValue; }
        public static ObscuredInt operator ++(ObscuredInt value) { return value.hiddenValue + 1; }
        public static ObscuredInt operator --(ObscuredInt value) { return value.hiddenValue - 1; }
        public override string ToString() { return hiddenValue.ToString(); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        [SerializeField] float hiddenValue;
        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat { hiddenValue = value }; }
        public static implicit operator float(ObscuredFloat value) { return value.hiddenValue; }
        public override string ToString() { return hiddenValue.ToString(); }
    }

    [Serializable]
    public struct ObscuredDouble
    {
        [SerializeField] double hiddenValue;
        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble { hiddenValue = value }; }
        public static implicit operator double(ObscuredDouble value) { return value.hiddenValue; }
        public override bool Equals(object obj) { return obj is ObscuredDouble d && d.hiddenValue.Equals(hiddenValue); }
        public override int GetHashCode() { return hiddenValue.GetHashCode(); }
        public override string ToString() { return hiddenValue.ToString(); }
        public string ToString(string format) { return hiddenValue.ToString(format); }
    }

    public static class ObscuredPrefs
    {
        const string cryptoKey = "e806f6";

        public static string EncryptKey(string key)
        {
            return Encode(key, cryptoKey);
        }

        // The key is written in front of the value, so data encoded under another key or not encoded
        // at all decrypts to the default.
        public static string EncryptStringValue(string key, string value)
        {
            return Encode(key + ":" + value, key);
        }

        public static string DecryptStringValue(string key, string encryptedValue, string defaultValue)
        {
            try
            {
                string text = Encoding.UTF8.GetString(Xor(Convert.FromBase64String(encryptedValue), key));
                return text.StartsWith(key + ":", StringComparison.Ordinal) ? text.Substring(key.Length + 1) : defaultValue;
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        static string Encode(string text, string key)
        {
            return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text), key));
        }

        static byte[] Xor(byte[] data, string key)
        {
            for (int i = 0; i < data.Length; i++) data[i] ^= (byte)key[i % key.Length];
            return data;
        }
    }
}
