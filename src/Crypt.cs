/*
 * Stores player settings in PlayerPrefs with both the key name and the value encrypted, using
 * Rijndael in CBC mode with a fixed key and IV. Because the key and IV never change, the same
 * plain name always encrypts to the same text. That is what lets the getters find an entry written
 * by the setters.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

class Crypt : MonoBehaviour
{
    /// <summary>
    /// Both strings are UTF-8 encoded and must come to exactly 32 bytes, to match the KeySize and
    /// BlockSize of 256 bits.
    /// </summary>
    private static string sKy = "REPLACE_WITH_32_CHARACTER_KEY___";
    private static string sIV = "REPLACE_WITH_32_CHARACTER_IV____";

    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static string GetString(string key, string def)
    {
        string _key = Encrypt(key);
        return PlayerPrefs.HasKey(_key) ? Decrypt(PlayerPrefs.GetString(_key)) : def;
    }
    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static string GetString(string key)
    {
        string _key = Encrypt(key);
        return Decrypt(PlayerPrefs.GetString(_key));
    }

    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static int GetInt(string key)
    {
        string _key = Encrypt(key);
        // Throws if the decrypted text does not parse as an int.
        return int.Parse(Decrypt(PlayerPrefs.GetString(_key)));
    }
    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static int GetInt(string key, int def)
    {
        string _key = Encrypt(key);
        return PlayerPrefs.HasKey(_key) ? int.Parse(Decrypt(PlayerPrefs.GetString(_key))) : def;
    }

    public static string GetRaw(string key)
    {
        string _key = Encrypt(key);
        // Returns the stored ciphertext as is, without decrypting it.
        return PlayerPrefs.HasKey(_key) ? PlayerPrefs.GetString(_key) : string.Empty;
    }

    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static void SetString(string key, string val)
    {
        string _key = Encrypt(key);
        PlayerPrefs.SetString(_key, Encrypt(val));
    }

    /// <summary>
    /// プレイヤー用
    /// </summary>
    public static void SetInt(string key, int val)
    {
        string _key = Encrypt(key);
        // The int is stored as encrypted decimal text, so both GetInt and GetString can read it.
        PlayerPrefs.SetString(_key, Encrypt(val.ToString()));
    }

    public static bool HasKey(string key)
    {
        string _key = Encrypt(key);
        return PlayerPrefs.HasKey(_key);
    }

    /// <summary>
    /// 暗号化
    /// </summary>
    /// <param name="prm_text_to_encrypt">暗号化したい文字を入れます</param>
    public static string Encrypt(string prm_text_to_encrypt)
    {
        string sToEncrypt = prm_text_to_encrypt;

        RijndaelManaged myRijndael = new RijndaelManaged();
        // Zero padding fills the last 32-byte block with zero bytes. Example: "abc" is 3 bytes,
        // padded to one 32-byte block, which gives 44 Base64 characters.
        myRijndael.Padding = PaddingMode.Zeros;
        myRijndael.Mode = CipherMode.CBC;
        myRijndael.KeySize = 256;
        myRijndael.BlockSize = 256;

        byte[] encrypted, toEncryptArray;
        byte[] key = new byte[0];
        byte[] IV = new byte[0];

        key = System.Text.Encoding.UTF8.GetBytes(sKy);
        IV = System.Text.Encoding.UTF8.GetBytes(sIV);

        ICryptoTransform encryptor = myRijndael.CreateEncryptor(key, IV);

        MemoryStream msEncrypt = new MemoryStream();
        CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
        toEncryptArray = Encoding.UTF8.GetBytes(sToEncrypt);

        csEncrypt.Write(toEncryptArray, 0, toEncryptArray.Length);
        csEncrypt.FlushFinalBlock();

        encrypted = msEncrypt.ToArray();

        return (System.Convert.ToBase64String(encrypted));
    }

    /// <summary>
    /// 復号
    /// </summary>
    /// <param name="prm_text_to_decrypt">復号したい文字を入れます</param>
    public static string Decrypt(string prm_text_to_decrypt)
    {
        string sEncryptedString = prm_text_to_decrypt;

        RijndaelManaged myRijndael = new RijndaelManaged();
        myRijndael.Padding = PaddingMode.Zeros;
        myRijndael.Mode = CipherMode.CBC;
        myRijndael.KeySize = 256;
        myRijndael.BlockSize = 256;

        byte[] key = new byte[0];
        byte[] IV = new byte[0];
        key = System.Text.Encoding.UTF8.GetBytes(sKy);
        IV = System.Text.Encoding.UTF8.GetBytes(sIV);

        ICryptoTransform decryptor = myRijndael.CreateDecryptor(key, IV);

        byte[] sEncrypted = System.Convert.FromBase64String(sEncryptedString);
        byte[] fromEncryptArray = new byte[sEncrypted.Length];

        MemoryStream msDecrypt = new MemoryStream(sEncrypted);
        CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
        csDecrypt.Read(fromEncryptArray, 0, fromEncryptArray.Length);

        // The zero padding comes back as trailing '\0' characters, which TrimEnd removes. Any
        // value that itself ends in '\0' loses those characters.
        return Encoding.UTF8.GetString(fromEncryptArray).TrimEnd('\0');
    }
}
