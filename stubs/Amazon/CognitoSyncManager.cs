// Stand-in for the AWS SDK (Amazon.CognitoSync.SyncManager): CognitoSyncManager and Dataset, written from what SyncExecMng calls; a dataset is a JSON file per identity in the stand-in store folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Amazon.CognitoIdentity;

namespace Amazon.CognitoSync.SyncManager {
	public class CognitoSyncManager {
		private readonly CognitoAWSCredentials credentials;

		public CognitoSyncManager(CognitoAWSCredentials credentials, RegionEndpoint region) {
			this.credentials = credentials;
		}

		public Dataset OpenOrCreateDataset(string datasetName) {
			string folder = Path.Combine(StandInCognitoStore.PoolFolder(credentials.IdentityPoolId), Uri.EscapeDataString(credentials.GetIdentityId()));
			return new Dataset(Path.Combine(folder, Uri.EscapeDataString(datasetName) + ".json"));
		}
	}

	public class SyncSuccessEventArgs : EventArgs { }

	public class SyncFailureEventArgs : EventArgs {
		public Exception Exception { get; private set; }

		public SyncFailureEventArgs(Exception exception) {
			Exception = exception;
		}
	}

	// Opens with the records as last synchronized; Put and Remove change the local copy, and
	// SynchronizeAsync writes those changes over the store's records and takes the result back.
	public class Dataset {
		private readonly string file;
		private Dictionary<string, string> records;
		private readonly HashSet<string> changed = new HashSet<string>();

		public event EventHandler<SyncSuccessEventArgs> OnSyncSuccess;
		public event EventHandler<SyncFailureEventArgs> OnSyncFailure;

		internal Dataset(string file) {
			this.file = file;
			records = Read();
		}

		public void Put(string key, string value) {
			records[key] = value;
			changed.Add(key);
		}

		// null when the record is not there.
		public string Get(string key) {
			string value;
			return records.TryGetValue(key, out value) ? value : null;
		}

		public IDictionary<string, string> GetAll() {
			return new Dictionary<string, string>(records);
		}

		public void Remove(string key) {
			records.Remove(key);
			changed.Add(key);
		}

		public void SynchronizeAsync() {
			Dictionary<string, string> merged;
			try {
				merged = Read();
				foreach (string key in changed) {
					string value;
					if (records.TryGetValue(key, out value)) {
						merged[key] = value;
					} else {
						merged.Remove(key);
					}
				}
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				File.WriteAllText(file, JsonSerializer.Serialize(merged));
			} catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) {
				if (OnSyncFailure != null) {
					OnSyncFailure(this, new SyncFailureEventArgs(ex));
				}
				return;
			}
			records = merged;
			changed.Clear();
			if (OnSyncSuccess != null) {
				OnSyncSuccess(this, new SyncSuccessEventArgs());
			}
		}

		private Dictionary<string, string> Read() {
			return File.Exists(file)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
				: new Dictionary<string, string>();
		}
	}
}
