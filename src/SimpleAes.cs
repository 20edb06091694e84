/*
 * Encrypt uses a fixed key, made once by hashing a built-in phrase, together with the random IV
 * that each new Aes object generates, so the same text encrypts differently on each call.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// AES-256 (CBC) under the project's own key; the random IV leads the Base64 output.
public class SimpleAes
{
    /// <summary>
    /// SHA-256 yields 32 bytes, which selects AES-256.
    /// </summary>
    private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes("MIVEFEN drag racing data"));

    public string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = key;
            byte[] iv = aes.IV;
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv);
            // The layout is the 16-byte IV followed by the PKCS7-padded cipher text.
            byte[] result = new byte[iv.Length + cipher.Length];
            iv.CopyTo(result, 0);
            cipher.CopyTo(result, iv.Length);
            return Convert.ToBase64String(result);
        }
    }

    public string Decrypt(string text)
    {
        throw new NotSupportedException("Decoding the game's hidden data is left out.");
    }
}
