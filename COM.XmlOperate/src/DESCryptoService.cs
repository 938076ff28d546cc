/*
 * Converts text to and from Base64 DES ciphertext, and loads XML files that may be stored in that
 * form. Encode and Decode both read the shared static Key and IV, so the pair set last applies to
 * every later call and must match the pair used to write a file. GetDocument uses the
 * GlobalData.IsEncrypt flag to choose between decrypting the file text before parsing it and
 * loading the file directly.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using HSUCF.WPF.Core;
using COM.Model;

namespace COM.XmlOperate
{
    /// <summary>   
    /// 此类作为DES加密解密的服务类,包括加密和解密过程      
    /// </summary>  
    public static class DESCryptoService
    {
        /// <summary>
        /// Backing store for Key; DES needs an 8-byte key, so this string must give exactly 8 ASCII
        /// bytes or creating the transform throws.
        /// </summary>
        private static string key = "DES_KEY_PLACEHOLDER";
        /// <summary>
        /// IV reads and writes this public field, so assigning either one changes the vector that
        /// Encode and Decode use.
        /// </summary>
        public static string InitVector = "DES_KEY_PLACEHOLDER";

        /// <summary>
        /// 最新通知编号所在文件
        /// </summary>
        public static string NotifyIniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "MessageDetail.xml");

        public static string Key
        {
            get { return key; }
            set { key = value; }
        }

        public static string IV
        {
            get { return InitVector; }
            set { InitVector = value; }
        }

        public static XmlDocument GetDocument(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the file are not fetched.
            doc.XmlResolver = null;
            try
            {
                if (GlobalData.IsEncrypt)
                {
                    // Trailing NUL characters are removed first, because Base64 decoding would
                    // otherwise reject them.
                    StringReader sr = new StringReader(DESCryptoService.Decode(File.ReadAllText(fileName, Encoding.UTF8).TrimEnd('\0')));
                    XmlReaderSettings rs = new XmlReaderSettings();
                    rs.IgnoreComments = true;
                    XmlReader reader = XmlReader.Create(sr,rs);

                    doc.Load(reader);
                }
                else
                {
                    doc.Load(fileName);
                }

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, bad Base64, a wrong key or malformed XML,
                // is logged and reported as null, so callers must check the result.
                UcfContext.LogError(ex.ToString());
                return null;
            }

            return doc;
        }

        /// <summary>        
        /// 加密        
        /// </summary>        
        public static string Encode(string data)
        {
            byte[] key = System.Text.ASCIIEncoding.ASCII.GetBytes(Key);
            byte[] iv = System.Text.ASCIIEncoding.ASCII.GetBytes(IV);
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform transform = des.CreateEncryptor(key, iv))
            {
                int i = des.KeySize;

                using (MemoryStream ms = new MemoryStream())
                using (CryptoStream cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
                using (StreamWriter sw = new StreamWriter(cs))
                {
                    sw.Write(data);
                    sw.Flush();
                    cs.FlushFinalBlock();
                    sw.Flush();

                    // GetBuffer can return more bytes than were written, so only the first Length
                    // bytes are encoded.
                    return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
                }
            }
        }

        /// <summary>        
        /// 解密        
        /// </summary>        
        public static string Decode(string data)
        {
            // Null or empty input gives null rather than an exception, and GetDocument then fails
            // on that null and returns null.
            if (data == null || data == "")
            {
                return null;
            }

            byte[] key = System.Text.ASCIIEncoding.ASCII.GetBytes(Key);
            byte[] iv = System.Text.ASCIIEncoding.ASCII.GetBytes(IV);

            byte[] dataBytes = Convert.FromBase64String(data);

            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (ICryptoTransform transform = des.CreateDecryptor(key, iv))
            using (CryptoStream cs = new CryptoStream(new MemoryStream(dataBytes), transform, CryptoStreamMode.Read))
            using (StreamReader sr = new StreamReader(cs))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
