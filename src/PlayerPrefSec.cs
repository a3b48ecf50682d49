/*
 * Wraps PlayerPrefs so that both keys and values are stored as Base64 DES ciphertext. Each setter
 * turns its value into a string, encrypts the value and the key, and stores a string entry. Each
 * getter encrypts the key the same way to find that entry, then decrypts and parses it. The DES
 * key comes from GlobalOption.playerUdid and the IV from Keys, so encryption is repeatable, and
 * that is what lets a lookup find the stored key again. Entries written under one playerUdid are
 * not found under another.
 */
using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[Serializable]
public class PlayerPrefSec : MonoBehaviour
{
    [NonSerialized]
    public static string Keys = "CHANGEME";
    /// <summary>
    /// Ints are kept as decimal text in a string entry, so they must be read back through GetInt,
    /// not PlayerPrefs.GetInt.
    /// </summary>
    public static void SetInt(string keyName, int intValue)
    {
        string text = null;
        text = String.Empty + intValue;
        text = EncryptDES(text);
        keyName = EncryptDES(keyName);
        PlayerPrefs.SetString(keyName, text);
    }

    public static int GetInt(string keyName)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return 0;
        value = PlayerPrefs.GetString(keyName);
        // A damaged entry ends up here: DecryptDES returns an empty string on failure,
        // int.Parse("") throws, and the catch returns 0.
        try
        {
            value = DecryptDES(value);
            return int.Parse(value);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public static int GetInt(string keyName, int defValue)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return defValue;
        value = PlayerPrefs.GetString(keyName);
        try
        {
            value = DecryptDES(value);
            return int.Parse(value);
        }
        catch (Exception)
        {
            return defValue;
        }
    }

    public static void SetFloat(string keyName, float floatValue)
    {
        string text = null;
        text = String.Empty + floatValue;
        text = EncryptDES(text);
        keyName = EncryptDES(keyName);
        PlayerPrefs.SetString(keyName, text);
    }

    public static float GetFloat(string keyName)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return 0;
        value = PlayerPrefs.GetString(keyName);
        try
        {
            value = DecryptDES(value);
            return float.Parse(value);
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public static float GetFloat(string keyName, float defValue)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return defValue;
        value = PlayerPrefs.GetString(keyName);
        try
        {
            value = DecryptDES(value);
            return float.Parse(value);
        }
        catch (Exception)
        {
            return defValue;
        }
    }

    public static void SetString(string keyName, string stringValue)
    {
        stringValue = EncryptDES(stringValue);
        keyName = EncryptDES(keyName);
        PlayerPrefs.SetString(keyName, stringValue);
    }

    public static string GetString(string keyName)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return string.Empty;
        value = PlayerPrefs.GetString(keyName);
        try
        {
            value = DecryptDES(value);
            return value;
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// A value that cannot be decrypted gives an empty string here, not defValue, because
    /// DecryptDES handles its own exceptions and returns an empty string instead.
    /// </summary>
    public static string GetString(string keyName, string defValue)
    {
        string value = null;
        keyName = EncryptDES(keyName);
        if (!PlayerPrefs.HasKey(keyName))
            return defValue;
        value = PlayerPrefs.GetString(keyName);
        try
        {
            value = DecryptDES(value);
            return value;
        }
        catch (Exception)
        {
            return defValue;
        }
    }

    public static string EncryptDES(string encryptString)
    {
        try
        {
            // Appending the literal leaves at least 8 characters, so Substring(0, 8) does not
            // throw for a short or empty playerUdid. The UTF-8 bytes of those 8 characters become
            // the DES key.
            string text = GlobalOption.playerUdid + "meowmeow";
            byte[] bytes = Encoding.UTF8.GetBytes(text.Substring(0, 8));
            // Keys is used as the IV. DES expects 8 bytes for it; any other length makes the
            // encryptor call throw, and the catch below handles that.
            byte[] bytes2 = Encoding.UTF8.GetBytes(Keys);
            byte[] bytes3 = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateEncryptor(bytes, bytes2), CryptoStreamMode.Write);
            cryptoStream.Write(bytes3, 0, ((IList)bytes3).Count);
            // FlushFinalBlock writes the padded last block, so reading memoryStream before this
            // call would lose that block.
            cryptoStream.FlushFinalBlock();
            return Convert.ToBase64String(memoryStream.ToArray());
        }
        catch (Exception)
        {
            // On any failure the input comes back unchanged, and the setters then store it as it
            // is; DecryptDES fails on such text and yields an empty string.
            return encryptString;
        }
    }

    public static string DecryptDES(string decryptString)
    {
        try
        {
            string text = GlobalOption.playerUdid + "meowmeow";
            byte[] bytes = Encoding.UTF8.GetBytes(text.Substring(0, 8));
            byte[] bytes2 = Encoding.UTF8.GetBytes(Keys);
            // Input that is not valid Base64 throws here, which leads to the catch and an empty
            // result.
            byte[] array = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, dESCryptoServiceProvider.CreateDecryptor(bytes, bytes2), CryptoStreamMode.Write);
            cryptoStream.Write(array, 0, ((IList)array).Count);
            cryptoStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(memoryStream.ToArray());
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
