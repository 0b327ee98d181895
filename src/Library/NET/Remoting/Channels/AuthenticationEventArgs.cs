using System;
using System.Runtime.InteropServices;

namespace NET.Remoting.Channels
{
    /// <summary>
    /// Classe de mensagem para a evento de Login
    /// </summary>
    [ComVisible(true)]
    public class AuthenticationEventArgs : EventArgs
    {
        #region Atributos
        private int _CustomerID;
        private int _ExtensionNumber;
        private string _Password;

        /// <summary>
        /// Starts false until a handler sets it, so a login stays unconfirmed by default.
        /// </summary>
        private bool _IsAuthenticated;
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor AuthenticationEventArgs
        /// </summary>
        /// <param name="customerID">Código do cliente</param>
        /// <param name="extensionNumber">Ramal de login</param>
        /// <param name="password">Senha</param>
        public AuthenticationEventArgs(int customerID, int extensionNumber,
            string password)
        {
            // The setters are private, so customer, extension and password are fixed once the
            // object is built. IsAuthenticated is the only value a handler can change.
            this.CustomerID = customerID;
            this.ExtensionNumber = extensionNumber;
            this.Password = password;
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Obtém o Código do cliente
        /// </summary>
        public int CustomerID
        {
            get { return _CustomerID; }
            private set { _CustomerID = value; }
        }
        
        /// <summary>
        /// Obtém o Ramal de login
        /// </summary>
        public int ExtensionNumber
        {
            get { return _ExtensionNumber; }
            private set { _ExtensionNumber = value; }
        }
        
        /// <summary>
        /// Obtém a senha do Ramal
        /// </summary>
        public string Password
        {
            get { return _Password; }
            private set { _Password = value; }
        }
       
        /// <summary>
        /// Obtém ou define se os dados de login são confirmados
        /// </summary>
        public bool IsAuthenticated
        {
            get { return _IsAuthenticated; }
            set { _IsAuthenticated = value; }
        }

        #endregion
    }
}
