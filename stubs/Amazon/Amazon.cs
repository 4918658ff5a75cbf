// Stand-in for the AWS SDK (namespace Amazon): RegionEndpoint, written from what SyncExecMng calls; StandInCognitoStore names the folder that plays the Cognito service.
using System.IO;
using UnityEngine;

namespace Amazon {
	public class RegionEndpoint {
		public static readonly RegionEndpoint APNortheast1 = new RegionEndpoint("ap-northeast-1");

		public string SystemName { get; private set; }

		private RegionEndpoint(string systemName) {
			SystemName = systemName;
		}
	}

	// The "remote" side of the Cognito stand-in: one folder shared by every device of this machine.
	public static class StandInCognitoStore {
		private static string path;

		// Unless set, the folder beside Application.persistentDataPath (in its parent), so that devices
		// with different persistentDataPath folders share it; the temp folder when there is no parent.
		public static string Path {
			get {
				if (path != null) {
					return path;
				}
				DirectoryInfo parent = Directory.GetParent(Application.persistentDataPath.TrimEnd('/', '\\'));
				return System.IO.Path.Combine(parent != null ? parent.FullName : System.IO.Path.GetTempPath(), "CognitoStandInStore");
			}
			set { path = value; }
		}

		internal static string PoolFolder(string identityPoolId) {
			return System.IO.Path.Combine(Path, System.Uri.EscapeDataString(identityPoolId));
		}
	}
}
