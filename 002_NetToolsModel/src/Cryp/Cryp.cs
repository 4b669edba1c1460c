using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace NetTools.Model.Cryp
{
    /**
     * The pump encrypts the files it exports for other programs (Recipes.pf7) with AES-256 in CBC
     * mode, PKCS7 padding, under the key and IV below; the text inside is UTF-8.
     */
    public static class Cryp
    {
        internal static readonly byte[] Key =
        {
            0x4a, 0x52, 0x50, 0x46, 0x37, 0x2b, 0x4e, 0x65, 0x74, 0x54, 0x6f, 0x6f, 0x6c, 0x73, 0x21, 0x9c,
            0x13, 0xe7, 0x58, 0x02, 0xb1, 0x6d, 0x94, 0x3f, 0xa8, 0x21, 0xc6, 0x7e, 0x05, 0xd9, 0x4b, 0x80
        };

        internal static readonly byte[] IV =
        {
            0x71, 0x0e, 0xa3, 0x5c, 0x9b, 0x28, 0xf4, 0x66, 0x1d, 0xc2, 0x87, 0x3a, 0xe9, 0x50, 0x0b, 0xb4
        };

        public static string DecryptStreamAsText(Stream stream)
        {
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(Key, IV))
            using (var cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(cryptoStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
