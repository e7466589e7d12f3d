using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts and decrypts a save file in place with AES (CBC, PKCS7). The 256-bit key is the SHA-256
/// of the key string; a random IV is written at the start of the encrypted file.
/// </summary>
public static class AESTool
{
    public static void FileEncrypt(string path, string key)
    {
        byte[] plain = File.ReadAllBytes(path);
        using (var aes = Create(key))
        {
            // An IV starting like plain XML ('<' or the UTF-8 BOM) would make the file look
            // unencrypted to FileDecrypt, so such an IV is drawn again.
            do
            {
                aes.GenerateIV();
            }
            while (LooksPlain(aes.IV));
            using (var encryptor = aes.CreateEncryptor())
            {
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    stream.Write(aes.IV, 0, aes.IV.Length);
                    stream.Write(cipher, 0, cipher.Length);
                }
            }
        }
    }

    /// <summary>
    /// A plain XML file is left as it is, since the saves are decrypted before every load whether
    /// or not encryption is on. A file encrypted with another key throws.
    /// </summary>
    public static void FileDecrypt(string path, string key)
    {
        byte[] data = File.ReadAllBytes(path);
        if (data.Length == 0 || LooksPlain(data))
        {
            return;
        }
        using (var aes = Create(key))
        {
            byte[] iv = new byte[aes.BlockSize / 8];
            System.Array.Copy(data, iv, iv.Length);
            aes.IV = iv;
            using (var decryptor = aes.CreateDecryptor())
            {
                File.WriteAllBytes(path, decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }
    }

    private static Aes Create(string key)
    {
        var aes = Aes.Create();
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        using (var sha = SHA256.Create())
        {
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
        }
        return aes;
    }

    private static bool LooksPlain(byte[] data)
    {
        return data[0] == (byte)'<' || data[0] == 0xEF;
    }
}
