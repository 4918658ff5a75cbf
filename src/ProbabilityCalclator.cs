/*
 * Weighted pick: it draws r in [0, total) and walks the entries, subtracting each weight. With
 * {A:1, B:3}, r=0 picks A and r=1..3 pick B.
 */
using System.Collections.Generic;

/// <summary>
/// 重み付き抽選
/// </summary>
public class ProbabilityCalclator {

	//キーを値の重みで選ぶ
	public static T DetermineFromDict<T> (Dictionary<T, int> dctRate) {
		int iTotal = 0;
		foreach (int iRate in dctRate.Values) {
			iTotal += iRate;
		}
		int iRand = UnityEngine.Random.Range (0, iTotal);
		foreach (KeyValuePair<T, int> pair in dctRate) {
			if (iRand < pair.Value) {
				return pair.Key;
			}
			iRand -= pair.Value;
		}
		return default(T);
	}
}
