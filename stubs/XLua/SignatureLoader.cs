// Stands in for xLua's SignatureLoader: a script is a 128-byte RSA/SHA1 signature followed by its
// text; the public key is a base64 CSP blob. A script too short or badly signed is refused with an
// exception naming it.
using System;
using System.Security.Cryptography;

namespace XLua
{
    public class SignatureLoader
    {
        readonly LuaEnv.CustomLoader userLoader;
        readonly RSACryptoServiceProvider rsa;

        public SignatureLoader(string publicKey, LuaEnv.CustomLoader loader)
        {
            rsa = new RSACryptoServiceProvider();
            rsa.ImportCspBlob(Convert.FromBase64String(publicKey));
            userLoader = loader;
        }

        byte[] LoadAndVerify(ref string filepath)
        {
            byte[] data = userLoader(ref filepath);
            if (data == null)
                return null;
            if (data.Length < 128)
                throw new InvalidProgramException(filepath + " is shorter than its 128-byte signature!");
            byte[] sig = new byte[128];
            byte[] content = new byte[data.Length - 128];
            Array.Copy(data, sig, 128);
            Array.Copy(data, 128, content, 0, content.Length);
            bool valid;
            try
            {
                valid = rsa.VerifyData(content, sig, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
            }
            catch (CryptographicException)
            {
                valid = false;
            }
            if (!valid)
                throw new InvalidProgramException(filepath + " has an invalid signature!");
            return content;
        }

        public static implicit operator LuaEnv.CustomLoader(SignatureLoader signatureLoader)
        {
            return signatureLoader.LoadAndVerify;
        }
    }
}
