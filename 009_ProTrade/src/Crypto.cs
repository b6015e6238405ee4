using System;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;

namespace ProTrade
{
    /// <summary>
    /// Prepares request parameters as the form "jKey=..&amp;jData=..". Under a PEM public key the
    /// data is sealed with a fresh AES key that travels RSA-wrapped in jKey; under any other text
    /// (key 3, the session token) the AES key is that text's SHA-256 and jKey names it by KeyId.
    /// The RSA key pair (key 2) and the tomcat name are one per process.
    /// </summary>
    public class Crypto : ICrypto
    {
        private const int RsaKeySize = 2048;
        private static readonly object keyLock = new object();
        private static readonly SecureRandom random = new SecureRandom();
        private static AsymmetricCipherKeyPair keyPair;
        private static string tomcatName;

        private static AsymmetricCipherKeyPair KeyPair
        {
            get
            {
                lock (keyLock)
                {
                    if (keyPair == null)
                    {
                        RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
                        generator.Init(new KeyGenerationParameters(random, RsaKeySize));
                        keyPair = generator.GenerateKeyPair();
                    }
                    return keyPair;
                }
            }
        }

        public string GetPublicKey2Str()
        {
            StringWriter writer = new StringWriter();
            PemWriter pem = new PemWriter(writer);
            pem.WriteObject(KeyPair.Public);
            pem.Writer.Flush();
            return writer.ToString();
        }

        public string prepareParameters(string data, string publicKeyStr)
        {
            byte[] key;
            string keyField;
            if (publicKeyStr.TrimStart().StartsWith("-----BEGIN", StringComparison.Ordinal))
            {
                key = new byte[32];
                random.NextBytes(key);
                IBufferedCipher rsa = CipherUtilities.GetCipher("RSA/NONE/OAEPWithSHA256AndMGF1Padding");
                rsa.Init(true, new ParametersWithRandom((AsymmetricKeyParameter)new PemReader(new StringReader(publicKeyStr)).ReadObject(), random));
                keyField = Convert.ToBase64String(rsa.DoFinal(key));
            }
            else
            {
                key = Sha256(publicKeyStr);
                keyField = KeyId(publicKeyStr);
            }
            byte[] nonce = new byte[12];
            random.NextBytes(nonce);
            byte[] sealedData = Aes(true, key, nonce, Encoding.UTF8.GetBytes(data));
            byte[] packet = new byte[nonce.Length + sealedData.Length];
            Buffer.BlockCopy(nonce, 0, packet, 0, nonce.Length);
            Buffer.BlockCopy(sealedData, 0, packet, nonce.Length, sealedData.Length);
            return Form(keyField, Convert.ToBase64String(packet));
        }

        public string prepareParametersNoEncryption(string data, string publicKeyStr)
        {
            return Form(KeyId(publicKeyStr), data);
        }

        /// <summary>
        /// Opens what prepareParameters sealed for this process's public key.
        /// </summary>
        public string Decrypt(string cipherString)
        {
            IBufferedCipher rsa = CipherUtilities.GetCipher("RSA/NONE/OAEPWithSHA256AndMGF1Padding");
            rsa.Init(false, KeyPair.Private);
            return Open(rsa.DoFinal(Convert.FromBase64String(Field(cipherString, "jKey"))), Field(cipherString, "jData"));
        }

        /// <summary>
        /// Opens what prepareParameters sealed under a text key such as key 3 or a session token.
        /// </summary>
        public string Decrypt(string cipherString, string keyStr)
        {
            return Open(Sha256(keyStr), Field(cipherString, "jData"));
        }

        public static string KeyId(string keyStr)
        {
            return BitConverter.ToString(Sha256(Convert.ToBase64String(Sha256(keyStr)))).Replace("-", "").Substring(0, 32).ToLowerInvariant();
        }

        public static string Field(string form, string name)
        {
            foreach (string pair in form.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == name)
                {
                    return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
                }
            }
            return null;
        }

        public string password(string pwd)
        {
            return Convert.ToBase64String(Sha256(pwd));
        }

        public void setTomcatName(string tn)
        {
            tomcatName = tn;
        }

        public string getTomcatName()
        {
            return tomcatName;
        }

        private static string Open(byte[] key, string jData)
        {
            byte[] packet = Convert.FromBase64String(jData);
            byte[] nonce = new byte[12];
            byte[] sealedData = new byte[packet.Length - nonce.Length];
            Buffer.BlockCopy(packet, 0, nonce, 0, nonce.Length);
            Buffer.BlockCopy(packet, nonce.Length, sealedData, 0, sealedData.Length);
            return Encoding.UTF8.GetString(Aes(false, key, nonce, sealedData));
        }

        private static byte[] Aes(bool seal, byte[] key, byte[] nonce, byte[] input)
        {
            IBufferedCipher aes = CipherUtilities.GetCipher("AES/GCM/NoPadding");
            aes.Init(seal, new ParametersWithIV(new KeyParameter(key), nonce));
            return aes.DoFinal(input);
        }

        private static byte[] Sha256(string text)
        {
            return DigestUtilities.CalculateDigest("SHA-256", Encoding.UTF8.GetBytes(text));
        }

        private static string Form(string keyField, string data)
        {
            return "jKey=" + Uri.EscapeDataString(keyField) + "&jData=" + Uri.EscapeDataString(data);
        }
    }
}
