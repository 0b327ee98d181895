/*
 * Copies one AppConfig and Platform pair onto every CacheItem in the given list. Set both before
 * calling ApplySettings, or items receive null.
 */
using System.CodeDom;
using System.Collections.Generic;
using Pelreza.SpeedTrace.Instrument;

namespace Internal
{
	internal class CacheSettingsApplier {
		public List<CacheItem> files;
		public string AppConfig { get; internal set; }
		public string Platform { get; internal set; }
		public CacheSettingsApplier(List<CacheItem> l) {
			files = l;
		}

		internal void ApplySettings() {
			foreach( CacheItem item in files) {
				item.AppConfig = AppConfig;
				item.Platform = Platform;
			}
		}
	}

}
