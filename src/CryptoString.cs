/*
 * Encrypts and decrypts strings with Rijndael, using one key and IV held in static fields that
 * every call shares, and turns ciphertext into Base64 text and back. Encrypt writes UTF-8 bytes
 * through an encrypting CryptoStream into a memory buffer. Decrypt reverses this by reading
 * through a decrypting CryptoStream. Both read the static key and IV at call time, so changing
 * them through the properties affects every later call, and text encrypted before the change will
 * not decrypt after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public sealed class CryptoString
     {
     /// <summary>
     /// Key and IV start non-null, so the generate helpers below only create new values after a
     /// caller sets a property to null.
     /// </summary>
     static byte[] savedKey = System.Text.Encoding.UTF8.GetBytes("YOURVALHERE");
     static byte[] savedIV = System.Text.Encoding.UTF8.GetBytes("YOURVALHEREASWELL");
     /// <summary>
     /// The constructor is private, so the class is used only through its static members.
     /// </summary>
     CryptoString() { }
     //Key object
     public static byte[] Key
         {
         get { return savedKey; }
         // Stores the caller's array reference, so later changes to that array change the key in
         // use.
         set { savedKey = value; }
         }
     //IV object
     public static byte[] IV
         {
         get { return savedIV; }
         set { savedIV = value; }
         }
     //Generate Key
     static void RdGenerateSecretKey(System.Security.Cryptography.RijndaelManaged rdProvider)
         {
         // Runs only when Key was set to null; the generated 256-bit key then becomes the shared
         // key for both Encrypt and Decrypt.
         if (savedKey == null)
             {
             rdProvider.KeySize = 256;
             rdProvider.GenerateKey();
             savedKey = rdProvider.Key;
             }
         }
     //Generate IV
     static void RdGenerateSecretInitVector(System.Security.Cryptography.RijndaelManaged rdProvider)
         {
         if (savedIV == null)
             {
             rdProvider.GenerateIV();
             savedIV = rdProvider.IV;
             }
         }

     //Encrypt a string
     public static string Encrypt(string originalStr)
         {
         //Encode it to bytes
         byte[] toEncrypt = System.Text.Encoding.UTF8.GetBytes(originalStr);
         byte[] encryptedBytes = new byte[0];
         // Despite its name, this stream receives the ciphertext; the given capacity is only a
         // starting size and grows to fit the padding.
         using (System.IO.MemoryStream inputStream = new System.IO.MemoryStream(toEncrypt.Length))
         using (System.Security.Cryptography.RijndaelManaged rdProvider = new System.Security.Cryptography.RijndaelManaged())
             {
             RdGenerateSecretKey(rdProvider);
             RdGenerateSecretInitVector(rdProvider);
             if (savedKey == null || savedIV == null)
                 throw new System.NullReferenceException("savedKey and savedIV must be non-null.");
             // Clones are passed so the transform gets its own copies of the shared arrays.
             using (System.Security.Cryptography.ICryptoTransform transform = rdProvider.CreateEncryptor((byte[])savedKey.Clone(), (byte[])savedIV.Clone()))
             using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(inputStream, transform, System.Security.Cryptography.CryptoStreamMode.Write))
                 {
                 cryptoStream.Write(toEncrypt, 0, toEncrypt.Length);
                 // FlushFinalBlock pads and writes the last block. With the provider's default
                 // 128-bit block and PKCS7 padding, a 5-byte input becomes 16 bytes, and an empty
                 // string still yields one full 16-byte block.
                 cryptoStream.FlushFinalBlock();
                 encryptedBytes = inputStream.ToArray();
                 }
             }
         // Example: 16 cipher bytes encode to 24 Base64 characters.
         string encryptedString = System.Convert.ToBase64String(encryptedBytes);

         return encryptedString;
         }
     //Decrypt a cyphertext into a string.

     public static string Decrypt(string encryptedStr)
         {
         byte[] encryptedBytes = System.Convert.FromBase64String(encryptedStr);
         // Decrypted data with its padding removed is never longer than the ciphertext, so this
         // buffer always has room.
         byte[] toDecrypt = new byte[encryptedBytes.Length];
         // length counts the bytes decrypted so far; the loop below reads until the CryptoStream
         // returns 0, and each read continues at offset length.
         int length = 0, read;
         using (System.Security.Cryptography.RijndaelManaged rdProvider = new System.Security.Cryptography.RijndaelManaged())
         using (System.IO.MemoryStream inputStream = new System.IO.MemoryStream(encryptedBytes))
             {
             // Unlike Encrypt, no key or IV is generated here, so a null Key or IV throws instead
             // of decrypting with a fresh one.
             if (savedKey == null || savedIV == null)
                 throw new System.NullReferenceException("savedKey and savedIV must be non-null.");
             using (System.Security.Cryptography.ICryptoTransform transform = rdProvider.CreateDecryptor((byte[])savedKey.Clone(), (byte[])savedIV.Clone()))
             using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(inputStream, transform, System.Security.Cryptography.CryptoStreamMode.Read))
                 while ((read = cryptoStream.Read(toDecrypt, length, toDecrypt.Length - length)) > 0)
                     length += read;
             }
         // Only the first length bytes are decoded; the rest of the buffer is ignored.
         string originalString = System.Text.Encoding.UTF8.GetString(toDecrypt, 0, length);

         return originalString;
         }
     }
