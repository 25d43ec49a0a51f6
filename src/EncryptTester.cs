/*
 * Encrypts and decrypts text with Triple DES in ECB mode and PKCS7 padding, keyed by the MD5 hash
 * of a fixed string. EncryptTester's methods use FileEncryptor to write text to a fixed file and
 * read it back, and to convert the session database under persistentDataPath between
 * SessionDb.json and its encrypted twin. FileEncryptor stores raw cipher bytes in files, while its
 * CipherText methods carry the same bytes as Base64 strings.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class EncryptTester : MonoBehaviour {
    public string text;
    public string encryptText;
    public string decryptText;
    public void Encrypt()
    {
       // The raw cipher bytes are written, not Base64, so Decrypt reads them back as bytes.
       File.WriteAllBytes("/Users/brabetro/Desktop/Projects/Foo.talsarel.me", FileEncryptor.EncryptPlainTextToBytes(text));
    }

    public void Decrypt()
    {
       byte[] bytes = File.ReadAllBytes("/Users/brabetro/Desktop/Projects/Foo.talsarel.me");
       // The recovered text is logged at error level.
       Debug.LogError(FileEncryptor.DecryptCipherBytesToPlainText(bytes));
    }

    public void DecryptSessionFile()
    {
        string serverDB = "SessionDb.talsarel.me";
        string DATA_DIR = Application.persistentDataPath + "/ATMOODocs/ServerDB/";
        string file = Application.persistentDataPath + "/ATMOODocs/ServerDB/" + serverDB;

        if (File.Exists(file))
        {
            // The name already carries the suffix, so Read appends nothing; the plain JSON lands
            // beside it as SessionDb.json.
            string decryptedFile = FileEncryptor.Read(file);
            File.WriteAllText(DATA_DIR + "SessionDb.json", decryptedFile);         
            Debug.Log("Successfully wrote SessionDb.json");
        }
        else
        {
            Debug.LogError("No SessionDb.talsarel.me exists");
        }
    }

    public void EncryptSessionFile()
    {
        string serverDB = "SessionDb.json";       
        string DATA_DIR = Application.persistentDataPath + "/ATMOODocs/ServerDB/";
        string file = Application.persistentDataPath + "/ATMOODocs/ServerDB/" + serverDB;

        if (System.IO.File.Exists(file))
        {
            var json = File.ReadAllText(file);
            // Write turns "SessionDb.talsarel.me" back into encrypted bytes, so this is the
            // inverse of DecryptSessionFile.
            FileEncryptor.Write(DATA_DIR + "SessionDb.talsarel.me", json);
                Debug.Log("Successfully wrote SessionDb.talsarel.me");
        }
        else
        {
            Debug.LogError("No SessionDb.json exists");
        }
    }
}
public class FileEncryptor{
    private const string _securityKey = "suwsslhwe4099ernr0wr0qwchctrn0w";

    public static byte[] EncryptPlainTextToBytes(string PlainText)
    {
        var inputArray = UTF8Encoding.UTF8.GetBytes(PlainText);
        var tripleDES = new TripleDESCryptoServiceProvider();
        var hashMD5 = new MD5CryptoServiceProvider();
        // MD5 yields 16 bytes, which Triple DES accepts as a two-part key; every method derives it
        // the same way, so any of them can decrypt the others' output.
        tripleDES.Key = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(_securityKey));
        hashMD5.Clear();
        // ECB needs no IV, so the key alone recovers the text; PKCS7 pads to 8-byte blocks, e.g. 5
        // bytes of text become 8 bytes of cipher and 8 bytes become 16.
        tripleDES.Mode = CipherMode.ECB;
        tripleDES.Padding = PaddingMode.PKCS7;
        ICryptoTransform transform = tripleDES.CreateEncryptor();
        var resultArray = transform.TransformFinalBlock(inputArray, 0, inputArray.Length);
        tripleDES.Clear();
         return resultArray;
    }

    public static string EncryptBytesToCipherText(byte[] resultArray)
    {
        // Only Base64-encodes the bytes; DecryptCipherTextToPlainText undoes this before
        // decrypting.
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string EncryptPlainTextToCipherText(string PlainText)
    {
        var resultArray = EncryptPlainTextToBytes(PlainText);
        return Convert.ToBase64String(resultArray, 0, resultArray.Length);
    }

    public static string DecryptCipherBytesToPlainText(byte[] toDecryptArray)
    {
        var hashMD5 = new MD5CryptoServiceProvider();
        var tripleDES = new TripleDESCryptoServiceProvider();
        tripleDES.Key = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(_securityKey));
        hashMD5.Clear();
        tripleDES.Mode = CipherMode.ECB;
        tripleDES.Padding = PaddingMode.PKCS7;
        ICryptoTransform transform = tripleDES.CreateDecryptor();
        // Padding is checked and stripped here; input that is not a whole number of blocks or has
        // bad padding throws CryptographicException.
        var resultArray = transform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        tripleDES.Clear();
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    public static string DecryptCipherTextToPlainText(string CipherText)
    {
        // Text that is not valid Base64 throws FormatException before any decryption.
        var toDecryptArray = Convert.FromBase64String(CipherText);
        var hashMD5 = new MD5CryptoServiceProvider();
        var tripleDES = new TripleDESCryptoServiceProvider();
        tripleDES.Key = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(_securityKey));
        hashMD5.Clear();
        tripleDES.Mode = CipherMode.ECB;
        tripleDES.Padding = PaddingMode.PKCS7;
        ICryptoTransform transform = tripleDES.CreateDecryptor();
        var resultArray = transform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
        tripleDES.Clear();
        return UTF8Encoding.UTF8.GetString(resultArray);
    }

    public static void Write (string path, string data)
    {
        // Contains, not EndsWith: the suffix anywhere in the path counts; "a.json" becomes
        // "a.json.talsarel.me".
        if (!path.Contains(".talsarel.me"))
        {
            path += ".talsarel.me";
        }
        File.WriteAllBytes(path, EncryptPlainTextToBytes(data));
    }

    public static string Read (string path)
    {
        if(!path.Contains(".talsarel.me"))
        {
            path += ".talsarel.me";
        }

        // ReadAllBytes throws FileNotFoundException when the file is absent.
        byte[] Bytes = File.ReadAllBytes(path);
        if(Bytes != null)
        {
            return DecryptCipherBytesToPlainText(Bytes);
        }
        else
        {
            return string.Empty;
        }
    }
}
