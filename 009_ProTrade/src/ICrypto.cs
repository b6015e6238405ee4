/*
 * Groups public key retrieval, parameter preparation with and without encryption, decryption, and
 * a set/get pair for a Tomcat name.
 */
namespace ProTrade
{
    public interface ICrypto
    {
        string GetPublicKey2Str();
        string prepareParameters(string data, string publicKeyStr);

        string prepareParametersNoEncryption(string data, string publicKeyStr);
        string Decrypt(string cipherString);
        void setTomcatName(string tn);

        string getTomcatName();
    }
}
