/*
 * Looks up an object of type T in the loaded scene through Unity's FindObjectOfType and returns it
 * cast to T, or null.
 */
using UnityEngine;
using System.Collections.Generic; // 追加： ジェネリックの利用に必要

//------------------
//　アセットをロードし、クラスに登録する __ _ Class_AssetLoad_mng.cs
//------------------
namespace AssetsManager{
	public class LoatAssets:MonoBehaviour{
		//  クラスタイプを戻す
		public static T _ReturnClassType<T>(string SearchPrefabName,string SearchSubFolderName ="") where T : class{
			T t = null;
			t = FindObjectOfType(typeof(T)) as T;
			return t;
		}
	}
}
