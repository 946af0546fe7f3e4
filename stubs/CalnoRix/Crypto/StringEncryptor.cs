// Stand-in for CalnoRix.Crypto.StringEncryptor (the maker's string encryption class), written from its callers:
// Rijndael (AES block size) with the key and vector derived from the sKey / sVector strings, base64 text out.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalnoRix.Crypto
{
    /// <summary>
    /// The algorithms the encryptor offers.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        Rijndael
    }

    /// <summary>
    /// Encrypts and decrypts strings. The key is the SHA-256 of sKey and the vector the MD5 of sVector (UTF-8), so the
    /// same two strings always give the same cipher text. Null stays null and an empty string stays empty.
    /// </summary>
    public class StringEncryptor
    {
        #region Fields
        private string _sKey;
        private string _sVector;
        #endregion

        #region Properties
        public string sKey
        {
            get { return _sKey; }
            set { _sKey = value; }
        }

        public string sVector
        {
            get { return _sVector; }
            set { _sVector = value; }
        }
        #endregion

        #region Constructors
        public StringEncryptor(EncryptionAlgorithm eAlgorithm)
        {
        }
        #endregion

        #region Functions
        public string Encrypt(string sPlain)
        {
            if (sPlain == null) return null;
            if (sPlain.Length == 0) return String.Empty;
            try
            {
                using (SymmetricAlgorithm oAlg = CreateAlgorithm())
                using (ICryptoTransform oTransform = oAlg.CreateEncryptor())
                {
                    byte[] arrPlain = Encoding.UTF8.GetBytes(sPlain);
                    return Convert.ToBase64String(oTransform.TransformFinalBlock(arrPlain, 0, arrPlain.Length));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while encrypting a string." + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Text that is not a cipher text of this key and vector throws.
        /// </summary>
        public string Decrypt(string sCipher)
        {
            if (sCipher == null) return null;
            if (sCipher.Length == 0) return String.Empty;
            try
            {
                using (SymmetricAlgorithm oAlg = CreateAlgorithm())
                using (ICryptoTransform oTransform = oAlg.CreateDecryptor())
                {
                    byte[] arrCipher = Convert.FromBase64String(sCipher);
                    return Encoding.UTF8.GetString(oTransform.TransformFinalBlock(arrCipher, 0, arrCipher.Length));
                }
            }
            catch (Exception ex)
            {
                throw new Exception("An unexpected error occurred while decrypting a string." + Environment.NewLine + ex.Message);
            }
        }

        private SymmetricAlgorithm CreateAlgorithm()
        {
            if (String.IsNullOrEmpty(_sKey) || String.IsNullOrEmpty(_sVector))
            {
                throw new Exception("Key or vector cannot be empty.");
            }
            var oAlg = new RijndaelManaged();
            oAlg.BlockSize = 128;
            oAlg.Mode = CipherMode.CBC;
            oAlg.Padding = PaddingMode.PKCS7;
            using (var oSha = SHA256.Create())
            {
                oAlg.Key = oSha.ComputeHash(Encoding.UTF8.GetBytes(_sKey));
            }
            using (var oMd5 = MD5.Create())
            {
                oAlg.IV = oMd5.ComputeHash(Encoding.UTF8.GetBytes(_sVector));
            }
            return oAlg;
        }
        #endregion
    }
}
