// Stand-in for com.fenvaren.helpers.RSAHelper: the maker's library can't be had here.
// base64 -> RSA PKCS#1 v1.5 -> UTF-8, with the private key read from a PEM file (a stand-in pair is in stubs/libs/keys).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace com.fenvaren.helpers.RSAHelper
{
    public interface IRSAHelper
    {
        string Decrypt(string _cipherText);
    }

    public class RSAHelper : IRSAHelper
    {
        private readonly RSA mRsa;

        public RSAHelper(string _privateKeyPemFile)
        {
            mRsa = RSA.Create();
            mRsa.ImportFromPem(File.ReadAllText(_privateKeyPemFile));
        }

        public string Decrypt(string _cipherText)
        {
            return Encoding.UTF8.GetString(mRsa.Decrypt(Convert.FromBase64String(_cipherText), RSAEncryptionPadding.Pkcs1));
        }
    }
}
