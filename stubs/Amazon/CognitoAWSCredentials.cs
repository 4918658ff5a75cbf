// Stand-in for the AWS SDK (Amazon.CognitoIdentity): CognitoAWSCredentials, written from what SyncExecMng calls; identities and their logins live in the stand-in store folder, the device's own identity is cached in PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Amazon.CognitoIdentity {
	public class CognitoAWSCredentials {
		private readonly RegionEndpoint region;
		private readonly Dictionary<string, string> logins = new Dictionary<string, string>();
		private string identityId;

		public string IdentityPoolId { get; private set; }

		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region) {
			IdentityPoolId = identityPoolId;
			this.region = region;
		}

		public void AddLogin(string providerName, string token) {
			logins[providerName] = token;
			identityId = null;
		}

		// A login that is already linked gives its identity. Otherwise it is the device's own identity
		// (made on first use), and the logins not yet linked are linked to it.
		public string GetIdentityId() {
			if (identityId == null) {
				foreach (KeyValuePair<string, string> login in logins) {
					string file = LoginFile(login.Key, login.Value);
					if (File.Exists(file)) {
						identityId = File.ReadAllText(file);
						break;
					}
				}
			}
			if (identityId == null) {
				string key = "CognitoIdentity:" + IdentityPoolId;
				identityId = PlayerPrefs.GetString(key, string.Empty);
				if (identityId.Length == 0) {
					identityId = region.SystemName + ":" + Guid.NewGuid().ToString();
					PlayerPrefs.SetString(key, identityId);
					PlayerPrefs.Save();
				}
			}
			foreach (KeyValuePair<string, string> login in logins) {
				string file = LoginFile(login.Key, login.Value);
				if (!File.Exists(file)) {
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllText(file, identityId);
				}
			}
			return identityId;
		}

		private string LoginFile(string providerName, string token) {
			return Path.Combine(StandInCognitoStore.PoolFolder(IdentityPoolId), "logins", Uri.EscapeDataString(providerName), Uri.EscapeDataString(token));
		}
	}
}
