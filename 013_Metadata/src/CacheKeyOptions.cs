/*
 * Holds the settings for one cache key: the key string, four mode values and a byte buffer. Each
 * mode is stored as one byte and cast to and from its enum in the accessors. In the default
 * unchecked context, a mode value that does not fit in a byte loses its upper bits when set.
 */
using System;

namespace Metadata {

	public sealed class CacheKeyOptions {
		private string key;

		private byte accessMode;

		private byte validationMode;

		private byte consistencyMode;

		private byte retentionMode;

		private byte[] buffer;

		public CacheKeyOptions(string key)
		{
			this.key = key;
			// Starts from the shared empty array rather than null, so Buffer is non-null until a
			// caller assigns another value.
			this.buffer = EmptyArray<byte>.Empty;
		}

		public string Key {
			get {
				return this.key;
			}
			set {
				this.key = value;
			}
		}

		public Choice AccessMode {
			get {
				return (Choice) this.accessMode;
			}
			set {
				this.accessMode = (byte) value;
			}
		}

		public ValidationKind ValidationMode {
			get {
				return (ValidationKind) this.validationMode;
			}
			set {
				this.validationMode = (byte) value;
			}
		}

		public IndexKind ConsistencyMode {
			get {
				return (IndexKind) this.consistencyMode;
			}
			set {
				this.consistencyMode = (byte) value;
			}
		}

		public RetentionKind RetentionMode {
			get {
				return (RetentionKind) this.retentionMode;
			}
			set {
				this.retentionMode = (byte) value;
			}
		}

		public byte[] Buffer {
			get {
				return this.buffer;
			}
			set {
				this.buffer = value;
			}
		}
	}
}
