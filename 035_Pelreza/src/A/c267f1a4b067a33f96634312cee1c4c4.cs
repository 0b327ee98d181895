/*
 * Holds two internal types: a table of texts and an encryption session for a client. Each
 * StringTable property returns the string produced by one shared static method for its own fixed
 * integer. EncryptionSession pairs a Guid with a SymmetricAlgorithm it disposes, plus a UTC
 * last-used time that Touch refreshes. After disposal, every member except Dispose throws
 * ObjectDisposedException.
 */
namespace A {
	
	/// <summary>
	/// Textos usados pelo canal
	/// </summary>
	internal class StringTable {
		/// <summary>
		/// Every read calls the lookup again with no caching, so repeated reads repeat the call.
		/// </summary>
		public static string Text1 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x924);
			}
		}
		public static string Text2 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x945);
			}
		}
		public static string Text3 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x96a);
			}
		}
		public static string Text4 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x983);
			}
		}
		public static string Text5 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x99c);
			}
		}
		public static string Text6 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x9b3);
			}
		}
		public static string Text7 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x9ce);
			}
		}
		public static string Text8 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0x9f3);
			}
		}
		public static string Text9 {
			get {
				return ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0xa0a);
			}
		}
	}
	/// <summary>
	/// Sessão de encriptação de um cliente
	/// </summary>
	internal class EncryptionSession : System.IDisposable {
		private System.Guid _sessionId;
		private System.Security.Cryptography.SymmetricAlgorithm _algorithm;
		/// <summary>
		/// Set in UTC at construction and again by each Touch call.
		/// </summary>
		private System.DateTime _lastUsed;
		private bool _disposed;
		public EncryptionSession(System.Guid sessionId, System.Security.Cryptography.SymmetricAlgorithm algorithm) {
			_sessionId = sessionId;
			_algorithm = algorithm;
			_lastUsed = System.DateTime.UtcNow;
		}
		~EncryptionSession() {
			Dispose(false);
		}
		
		public void Touch() {
			CheckDisposed();
			_lastUsed = System.DateTime.UtcNow;
		}
		/// <summary>
		/// Because this is an explicit interface implementation, callers reach it only through an
		/// IDisposable reference, such as a using block.
		/// </summary>
		void System.IDisposable.Dispose() {
			this.Dispose(true);
		}
		/// <summary>
		/// The _disposed flag turns repeated calls into no-ops. SuppressFinalize runs only on the
		/// explicit path, so the finalizer does not dispose a second time.
		/// </summary>
		protected void Dispose(bool disposing) {
			if (!_disposed) {
				if (_algorithm != null) {
					_algorithm.Dispose();
				}
				if (disposing) {
					System.GC.SuppressFinalize(this);
				}
				_disposed = true;
			}
		}
		/// <summary>
		/// Shared guard called by Touch and by each property getter.
		/// </summary>
		private void CheckDisposed() {
			if (_disposed) {
				throw new System.ObjectDisposedException(ca050c976cf1e8ab0a3f6c9dfabef22c3.cfae0353700ac778a8355ee0553b25cd6(0xa1d));
			}
		}
		public System.Guid SessionId {
			get {
				CheckDisposed();
				return _sessionId;
			}
		}
		public System.Security.Cryptography.SymmetricAlgorithm Algorithm {
			get {
				CheckDisposed();
				return _algorithm;
			}
		}
		public System.DateTime LastUsed {
			get {
				CheckDisposed();
				return _lastUsed;
			}
		}
	}
}
