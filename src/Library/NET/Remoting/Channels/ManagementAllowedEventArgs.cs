using System;
using System.Runtime.InteropServices;

namespace NET.Remoting.Channels
{
    /// <summary>
    /// Classe de mensagem para o evento de Gerenciamento Habilitado
    /// </summary>
    [ComVisible(true)]
    public class ManagementAllowedEventArgs : EventArgs
    {
        #region Atributos
        /// <summary>
        /// Starts false, so management stays off unless a handler sets it to true.
        /// </summary>
        private bool _ManagementAllowed;
        private string _IpAddress;
        private string _Extension;
        #endregion

        #region Construtor

        /// <summary>
        /// Construtor ManagementAllowedEventArgs
        /// </summary>
        /// <param name="ipAddress">IP do login solicitado</param>
        /// <param name="extension">Ramal que deseja tentar fazer login</param>
        public ManagementAllowedEventArgs(string ipAddress, string extension)
        {
            // ManagementAllowed is not set here. IpAddress can be replaced later, but Extension
            // cannot.
            _IpAddress = ipAddress;
            _Extension = extension;
        }
        #endregion

        #region Propriedades

        /// <summary>
        ///  Obtém ou define o IP do login solicitado
        /// </summary>
        public string IpAddress
        {
            get { return _IpAddress; }
            set { _IpAddress = value; }
        }

        /// <summary>
        /// Obtém o Ramal que deseja tentar fazer login
        /// </summary>
        public string Extension
        {
            get { return _Extension; }
        }

        /// <summary>
        /// Obtém se o login deverá ser habilitado ou não
        /// </summary>
        public bool ManagementAllowed
        {
            get { return _ManagementAllowed; }
            set { _ManagementAllowed = value; }
        }
        #endregion
    }
}
