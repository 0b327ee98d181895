using System;
using System.Text;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Net;
using System.IO;
using System.Timers;
using System.Threading;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using NET.Remoting.Channels;

namespace ProfileFilterDocuments {
	/// <summary>
	/// Class to implement the server sink that will process messages send
	/// from a corresponding ClientChannelSink to this server from the
	/// other end of the channel.
	/// </summary>
	internal class SecureChannelSink : BaseChannelSinkWithProperties, IServerChannelSink,
		IChannelSinkBase {
		private double connectionAgeLimit;

		private double sweepFrequency;
		private bool requireAuthentication;

		private Hashtable connections;

		private readonly string algorithm = "";

		private readonly IServerChannelSink next;

		private System.Timers.Timer sweepTimer = null;
		private Hashtable authenticatedClients;

		public SecureChannelSink(IServerChannelSink nextSink,
			string algorithmName, double ageLimit,
			double frequency,
			bool authenticationRequired) {
			algorithm = algorithmName;
			connectionAgeLimit = ageLimit;
			sweepFrequency = frequency;
			requireAuthentication = authenticationRequired;
			next = nextSink;

			//Initialise hashtable for connection storage
			connections = new Hashtable(103, 0.5f);

			//Start the cleanup timer
			StartSweepTimer();
		}

		public event EventHandler<AuthenticationEventArgs> Authentication;

		public event EventHandler<ManagementAllowedEventArgs> ManagementAllowed;

		/// <summary>
		/// Negotiates the Key and IV, using the client's RSA public key.
		/// </summary>
		ServerProcessing NegotiateKey(Guid connectionId,
			ITransportHeaders requestHeaders,
			out IMessage responseMsg,
			out ITransportHeaders responseHeaders, out Stream responseStream) {
			SymmetricAlgorithm provider = CryptoHelper.GetNewSymmetricProvider(algorithm);
			SessionEntry entry =
				new SessionEntry(connectionId, provider);
			lock (connections.SyncRoot) {
				connections[connectionId.ToString()] = entry;
			}

			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
			String publicKey = Convert.ToString(requestHeaders[TransportHeaderNames.PublicKey]);

			//Checks the public key is not empty
			if (publicKey == null || publicKey == string.Empty) {
				throw new SecureRemotingException("Did not receive encrypted RSA public key data.");
			}

			//Load the public key from the request
			rsa.FromXmlString(publicKey);
			byte[] encryptedKey = rsa.Encrypt(provider.Key, false);
			byte[] encryptedIV = rsa.Encrypt(provider.IV, false);

			responseHeaders = new TransportHeaders();
			responseHeaders[TransportHeaderNames.PayloadType] = 2.ToString();
			responseHeaders[TransportHeaderNames.CryptoKey] = Convert.ToBase64String(encryptedKey);
			responseHeaders[TransportHeaderNames.CryptoIV] = Convert.ToBase64String(encryptedIV);

			responseMsg = null;
			responseStream = new MemoryStream();
			return ServerProcessing.Complete;
		}

		public ServerProcessing ProcessSecuredRequest(Guid connectionId,
			IServerChannelSinkStack sinkStack,
			IMessage requestMsg, ITransportHeaders requestHeaders,
			Stream requestStream, out IMessage responseMsg,
			out ITransportHeaders responseHeaders,
			out Stream responseStream) {
			SessionEntry entry;
			lock (connections.SyncRoot) {
				entry = (SessionEntry)connections[connectionId.ToString()];
			}

			if (entry == null) {
				throw new SecureRemotingException("Null transport Encrypter object.");
			}

			entry.UpdateLastAccess();

			Stream decryptedStream = CryptoHelper.GetDecryptedStream(requestStream, entry.Provider);
			requestStream.Close();
			ServerProcessing processing = next.ProcessMessage(sinkStack,
				requestMsg,
				requestHeaders, decryptedStream,
				out responseMsg,
				out responseHeaders,
				out responseStream);
			responseHeaders[TransportHeaderNames.PayloadType] = 4.ToString();
			Stream encryptedStream = CryptoHelper.GetEncryptedStream(responseStream, entry.Provider);
			responseStream.Close();
			responseStream = encryptedStream;
			return processing;
		}

		bool HasConnection(Guid connectionId) {
			lock (connections.SyncRoot) {
				return !connectionId.Equals(Guid.Empty)
					? connections[connectionId.ToString()] != null
					: false;
			}
		}

		ServerProcessing SendEmptyToClient(LegacySessionConnectState state,
			out IMessage responseMsg,
			out ITransportHeaders responseHeaders,
			out Stream responseStream) {
			responseMsg = null;
			responseStream = new MemoryStream();
			responseHeaders = new TransportHeaders();
			responseHeaders[TransportHeaderNames.PayloadType] = ((int)state).ToString();
			return ServerProcessing.Complete;
		}

		/// <summary>
		/// Stores the authenticated clients with the time of their
		/// authentication, until they expire
		/// </summary>
		Hashtable AuthenticatedClients {
			get {
				if (authenticatedClients == null) {
					//Initialise the hash.
					authenticatedClients = new Hashtable();
					authenticatedClients = Hashtable.Synchronized(authenticatedClients);
				}
				return authenticatedClients;
			}
		}


		//--------------------------------------------------------
		// Attempts to locate the client key within the
		// hashtable.
		// bool returning indicating the presence of the client key
		//--------------------------------------------------------
		bool IsAuthenticatedClient(string clientKey) {
			return (AuthenticatedClients[clientKey] == null) ? false : true;
		}

		/// <summary>
		/// Checks if the clients are allowed to manage agent
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="ipAddress"></param>
		/// <param name="encryptedUserId"></param>
		public void CheckManagementAllowed(SessionEntry entry,
			string ipAddress,
			string encryptedUserId) {
			RijndaelHelper helper = new RijndaelHelper(Encoding.ASCII.GetString(entry.Provider.Key));
			string userId = helper.Decrypt(encryptedUserId);

			if (ManagementAllowed != null) {
				ManagementAllowedEventArgs args =
					new ManagementAllowedEventArgs(ipAddress, userId);
				ManagementAllowed(this, args);

				if (!args.ManagementAllowed) {
					throw new Exception("No management permission:" + ipAddress);
				}
			}
			else {
				throw new Exception("No management permission");
			}
		}

		/// <summary>
		/// Checks if the client is authenticated to use the agent.
		/// </summary>
		/// <param name="entry"></param>
		/// <param name="encryptedSessionId"></param>
		/// <param name="encryptedUserId"></param>
		/// <param name="encryptedUserName"></param>
		public void Authenticate(SessionEntry entry,
			string encryptedSessionId,
			string encryptedUserId,
			string encryptedUserName) {
			string clientKey = encryptedSessionId + "|" + encryptedUserId + "|" + encryptedUserName;

			if (!IsAuthenticatedClient(clientKey)) {
				RijndaelHelper helper = new RijndaelHelper(Encoding.ASCII.GetString(entry.Provider.Key));
				Int32 sessionId = Convert.ToInt32(helper.Decrypt(encryptedSessionId));
				Int32 userId = Convert.ToInt32(helper.Decrypt(encryptedUserId));
				string userName = helper.Decrypt(encryptedUserName);

				if (Authentication != null) {
					AuthenticationEventArgs args = new AuthenticationEventArgs(sessionId, userId, userName);
					Authentication(this, args);
					if (!args.IsAuthenticated) {
						throw new Exception("Invalid Authentication attempt.");
					}
					lock (AuthenticatedClients.SyncRoot) {
						AuthenticatedClients.Add(clientKey, DateTime.UtcNow);
					}
				}
				else {
					throw new Exception("Invalid Authentication attempt.");
				}
			}
		}

		/// <summary>
		/// Process messages and send response
		/// </summary>
		/// <param name="sinkStack">Sink stack manager</param>
		/// <param name="requestMsg">this message is always null at the server sink side</param>
		/// <param name="requestHeaders">request transport headers</param>
		/// <param name="requestStream">request transport stream</param>
		/// <param name="responseMsg">response message</param>
		/// <param name="responseHeaders">response transport headers</param>
		/// <param name="responseStream">response transport stream</param>
		public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg,
			ITransportHeaders requestHeaders, Stream requestStream,
			out IMessage responseMsg, out ITransportHeaders responseHeaders,
			out Stream responseStream) {
			responseHeaders = null;

			string connectionIdText = (string)requestHeaders[TransportHeaderNames.ConnectionId];
			Guid connectionId = connectionIdText == null ? Guid.Empty : new Guid(connectionIdText);
			LegacySessionConnectState payloadType =
				(LegacySessionConnectState)Convert.ToInt32((string)requestHeaders[TransportHeaderNames.PayloadType]);

			//Obtained from the address of the channel being listened on.
			IPAddress clientAddress = requestHeaders["__IPAddress"] as IPAddress;

			//Push the sink onto the sink stack
			sinkStack.Push(this, null);
			ServerProcessing processing;
			switch (payloadType) {
				//NegoiateKey: Recieved a request from a client asking
				//             for the secret encryption key.
				//----------------------
				case LegacySessionConnectState.Connected:
					processing = NegotiateKey(connectionId, requestHeaders,
						out responseMsg, out responseHeaders, out responseStream);
					break;
				//Else its a payload-request message.
				//------------------------------------

				case LegacySessionConnectState.Shadowing:
					SessionEntry entry = (SessionEntry)
						connections[connectionId.ToString()];
					string sessionId = requestHeaders[TransportHeaderNames.SessionId].ToString();
					string userName = requestHeaders[TransportHeaderNames.UserName].ToString();
					string userId = requestHeaders[TransportHeaderNames.UserId].ToString();
					if (HasConnection(connectionId)) { //Got Key
						//If authentication enabled :
						//---------------------------	
						if (RequireAuthentication) {
							Authenticate(entry, sessionId, userId, userName);
						}
						if (clientAddress != null && entry != null) {
							CheckManagementAllowed(entry, clientAddress.ToString(), userId);
						}
						processing = ProcessSecuredRequest(connectionId, sinkStack, requestMsg, requestHeaders, requestStream,
							out responseMsg, out responseHeaders, out responseStream);
					} else {
						processing = SendEmptyToClient(LegacySessionConnectState.Idle, out responseMsg, out responseHeaders, out responseStream);
					}
					break;
				//No security, pass onto the next sink.
				//--------------------------------------
				case LegacySessionConnectState.Active:
					if (!RequireAuthentication) {
						processing = next.ProcessMessage(sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
					} else {
						throw new SecureRemotingException("Agent only accepts secure messages.");
					}
					break;
				//Unknown Paload request type.
				//----------------------------
				default:
					throw new SecureRemotingException("Unrecognized PayloadType '" + payloadType + "'.");
			}

			sinkStack.Pop(this);
			return processing;
		}

		/// <summary>
		/// Authentication flag
		/// </summary>
		bool RequireAuthentication {
			get { return requireAuthentication; }
		}

		/// <summary>
		/// Gets the next sink in the chain.
		/// </summary>
		public IServerChannelSink NextChannelSink {
			get { return next; }
		}


		/// <summary>
		/// Client doesn't take any response channels
		/// </summary>
		public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, Object state, IMessage msg, ITransportHeaders headers) {
			return null;
		}

		public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream) {
			throw new NotSupportedException();
		}

		void StartSweepTimer() {
			if (sweepTimer == null) {
				sweepTimer = new System.Timers.Timer(sweepFrequency * 1000);
				sweepTimer.Elapsed += SweepConnections;
				sweepTimer.Elapsed += SweepAuthenticatedClients;
				sweepTimer.Start();
			}
		}

		void SweepConnections(object sender, ElapsedEventArgs e) {
			//Locks the connectionID hashtable to perform a cleanUp
			//-----------------------------------------------------
			lock (connections.SyncRoot) {
				//>New array list to store keys to be removed
				//------------------------------------------
				ArrayList staleKeys = new ArrayList(connections.Count);
				foreach (DictionaryEntry current in connections) {
					//>Iterate through connection list attempting to find stale connections
					//----------------------------------------------------------------------
					SessionEntry entry = (SessionEntry)current.Value;

					DateTime expiry = entry.LastAccess;
					expiry = expiry.AddSeconds(connectionAgeLimit);
					if (expiry.CompareTo(DateTime.UtcNow) < 0) {
						//>Add the old connection ID to the remove list.
						//----------------------------------------------
						staleKeys.Add(current.Key);
						((IDisposable)entry).Dispose();
					}
				}

				//Remove old connections
				//----------------------
				foreach (object key in staleKeys) {
					connections.Remove(key);
				}
			}
		}

		void SweepAuthenticatedClients(object sender, ElapsedEventArgs e) {
			lock (connections.SyncRoot) {
				if (authenticatedClients != null) {
					ArrayList staleKeys = new ArrayList(authenticatedClients.Count);
					foreach (DictionaryEntry current in authenticatedClients) {
						DateTime authenticatedAt = Convert.ToDateTime(current.Value);
						DateTime expiry = authenticatedAt.AddSeconds(connectionAgeLimit);
						if (expiry.CompareTo(DateTime.UtcNow) < 0) {
							staleKeys.Add(current.Key);
						}
					}
					foreach (object key in staleKeys) {
						authenticatedClients.Remove(key);
					}
				}
			}
		}
	}
}
