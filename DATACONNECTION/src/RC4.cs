/*
 * Implements the RC4 stream cipher: EncryptInitalize runs the key schedule into a 256-byte
 * permutation, and EncryptOutput XORs each data byte with the next keystream byte. Applying the
 * same keystream twice restores the input, so Encrypt and Decrypt share one path. The string
 * overloads encode text as UTF-16 and carry the ciphertext as Base64.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

//
// ref: http://stackoverflow.com/questions/2485/is-there-a-c-crypto-library
//

namespace DATACONNECTION
{
    class RC4
    {

        public static string Encrypt(string key, string data)
        {
            Encoding unicode = Encoding.Unicode;

            return Convert.ToBase64String(
                 Encrypt(unicode.GetBytes(key), unicode.GetBytes(data))
            );
        }

        public static string Decrypt(string key, string data)
        {
            Encoding unicode = Encoding.Unicode;

            return unicode.GetString(
                Encrypt(unicode.GetBytes(key), Convert.FromBase64String(data))
            );
        }

        public static Byte[] Encrypt(Byte[] key, Byte[] data)
        {
            return EncryptOutput(key, data).ToArray();
        }

        public static Byte[] Decrypt(Byte[] key, Byte[] data)
        {
            return EncryptOutput(key, data).ToArray();
        }

        /// <summary>
        /// An empty key throws DivideByZeroException at the modulo below.
        /// </summary>
        private static Byte[] EncryptInitalize(Byte[] key)
        {
            Byte[] s = Enumerable.Range(0, 256)
              .Select(i => (Byte)i)
              .ToArray();

            for (Int32 i = 0, j = 0; i < 256; i++)
            {
                j = (j + key[i % key.Length] + s[i]) & 255;

                Swap(s, i, j);
            }

            return s;
        }

        /// <summary>
        /// The sequence is lazy and changes the captured s, i and j as it is enumerated, so it must
        /// be enumerated only once. The callers above do this through ToArray.
        /// </summary>
        private static IEnumerable<Byte> EncryptOutput(Byte[] key, IEnumerable<Byte> data)
        {
            Byte[] s = EncryptInitalize(key);

            Int32 i = 0;
            Int32 j = 0;

            return data.Select((b) =>
            {
                i = (i + 1) & 255;
                j = (j + s[i]) & 255;

                Swap(s, i, j);

                return (Byte)(b ^ s[(s[i] + s[j]) & 255]);
            });
        }

        private static void Swap(Byte[] s, Int32 i, Int32 j)
        {
            Byte c = s[i];

            s[i] = s[j];
            s[j] = c;
        }
    }
}
