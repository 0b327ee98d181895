using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace NET.Remoting.Channels
{
    /// <summary>
    /// Classe de suporte para criptografia/Descriptografia usando o Algoritmo
    /// Rijndael
    /// </summary>
    [ComVisible(true)]
    public class RijndaelHelper
    {
        #region Atributos

        /// <summary>
        /// This is the password the key bytes are derived from. Decrypt needs the same value
        /// Encrypt used.
        /// </summary>
        private string _Key;

        #endregion

        #region Contrutores
        /// <summary>
        /// Construtor RijndaelHelper
        /// </summary>
        /// <param name="key">Chave de encriptação</param>
        public RijndaelHelper(string key)
        {
            _Key = key;
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Obtém a chave de encriptação/descriptografia
        /// </summary>
        public string Key
        {
            get { return _Key; }
        }

        #endregion

        #region Propriedades privadas

        /// <summary>
        /// Obtém o nome do algoritmo para a geração da chave privada
        /// </summary>
        private string cName
        {
            // The hash name, key size, salt, vector and iteration count must match between Encrypt
            // and Decrypt. If they differ, decryption gives other bytes or fails on padding.
            get
            {
                return "SHA1";
            }
        }

        /// <summary>
        /// Obtém o tamanho da chave
        /// </summary>
        private int cKeySize
        {
            get
            {
                // This is in bits. GetBytes is asked for 256 / 8 = 32 bytes, which makes a 256-bit
                // Rijndael key.
                return 256;
            }
        }

        /// <summary>
        /// Obtém o Salt usado para encriptação ( É o "Grão de Sal"
        /// usado no hashing, no caso o Rijndael)
        /// O valor de saltBytes é escolhido por você e deve ter no
        /// mínimo 8 bytes
        /// </summary>
        private string cSaltBytes
        {
            get
            {
                return "s19u1Trt4i5Glor3";
            }
        }

        /// <summary>
        /// Obtém o vetor de inicialização usado pelo algoritmo
        /// </summary>
        private string cInitVector
        {
            get
            {
                return "Inf1nity_";
            }
        }

        /// <summary>
        /// Obtém o número de iterações na qual é gerado a senha do Rijndael
        /// </summary>
        private int cPasswordIterations
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Metodos Publicos

        /// <summary>
        /// Encripta um dado texto
        /// </summary>
        /// <param name="text">Texto a ser encriptado</param>
        /// <returns>Texto encriptado</returns>
        public string Encrypt(string text)
        {
            // Cria o Streaming para Encriptação
            CryptoStream encStream = null;
            MemoryStream msEncrypt = null;
            try
            {
                // Converte os Dados Necessários em Bytes
                byte[] initVectorBytes = Encoding.ASCII.GetBytes(cInitVector);
                byte[] saltBytes = Encoding.ASCII.GetBytes(cSaltBytes);
                // Text is encoded as UTF-8, while the vector and salt use ASCII. Decrypt must
                // decode with UTF-8 too. A null text makes GetBytes throw ArgumentNullException.
                byte[] plainTextBytes = Encoding.UTF8.GetBytes(text);

                // Cria a Chave privada para Encriptar
                PasswordDeriveBytes password = new PasswordDeriveBytes(
                    Key,
                    saltBytes,
                    cName,
                    cPasswordIterations);
                // The derivation is deterministic, so a fresh instance with the same Key and salt
                // rebuilds the same 32 bytes. That is what lets Decrypt work without a stored key.
                byte[] keyBytes = password.GetBytes(cKeySize / 8);

                // Cria a Instância do objeto de encriptação e define o modo
                // de encriptação.
                RijndaelManaged symmetricKey = new RijndaelManaged();
                // CBC has to be set in both methods. With the default padding, an empty text still
                // yields one 16-byte block, which is 24 Base64 characters.
                symmetricKey.Mode = CipherMode.CBC;

                ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);
                msEncrypt = new MemoryStream();
                encStream = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

                // Começa o Processo de Encriptação
                encStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                // FlushFinalBlock writes the padded last block. Without it the output loses its
                // tail and cannot be decrypted.
                encStream.FlushFinalBlock();

                // pega o Resultado da encriptação na forma de array (vetor)
                byte[] cipherTextBytes = msEncrypt.ToArray();

                // Converte o resultado para String
                string finalText = Convert.ToBase64String(cipherTextBytes);

                return finalText;
            }
            finally
            {
                // libera a memoria usada na encriptação
                if (msEncrypt != null)
                    msEncrypt.Close();

                if (encStream != null)
                    encStream.Close();
            }
        }

        /// <summary>
        /// Decriptografa uma string codificada com o mesmo algoritmo e chave de
        /// codificação
        /// </summary>
        /// <param name="text">Dado para Decriptografar</param>
        /// <returns>Informação decriptografada</returns>
        public string Decrypt(string text)
        {
            MemoryStream msDecrypt = null;
            CryptoStream decStream = null;
            try
            {
                // Converte o dado para bytes
                byte[] initVectorBytes = Encoding.ASCII.GetBytes(cInitVector);
                byte[] saltBytes = Encoding.ASCII.GetBytes(cSaltBytes);
                // Input that is not valid Base64 throws FormatException here, before any key work
                // is done.
                byte[] cipherTextBytes = Convert.FromBase64String(text);

                // Cria a chave privada que decriptografará os dados
                PasswordDeriveBytes password = new PasswordDeriveBytes(
                    Key,
                    saltBytes,
                    cName,
                    cPasswordIterations);
                byte[] keyBytes = password.GetBytes(cKeySize / 8);

                // Cria a Instância do objeto de decriptografia e define o modo
                // de encriptação.
                RijndaelManaged symmetricKey = new RijndaelManaged();
                symmetricKey.Mode = CipherMode.CBC;

                ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);
                msDecrypt = new MemoryStream(cipherTextBytes);
                decStream = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

                // Inicia o Processo de descriptografia
                byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                // Only the first decryptedByteCount bytes hold text, and the rest of the buffer
                // stays zero. The padding is not counted.
                int decryptedByteCount = decStream.Read(plainTextBytes, 0, plainTextBytes.Length);

                // Converte o Resultado
                string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

                return plainText;
            }
            finally
            {
                // libera a memoria usada na encriptação
                if (msDecrypt != null)
                    msDecrypt.Close();

                if (decStream != null)
                    decStream.Close();
            }
        }

        #endregion
    }
}
