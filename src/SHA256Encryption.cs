using System;
using System.Security.Cryptography;
using System.Text;

public static class SHA256Encryption
{
    // Lower-case hex of the SHA-256 of the UTF-8 text.
    public static string SHA256HashString(string text)
    {
        return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
