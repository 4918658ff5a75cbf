/*
 * Computes one static position offset from the screen's aspect ratio and shifts UI objects by it.
 * E_Direction and E_WidthSize must be set before getDiffPos, which fills fScalableDiffPos.
 * getDiffPos picks the ratio axis by direction, takes a coefficient from one of the two lookup
 * methods by the rounded ratio and width size, and multiplies it by how far the exact ratio
 * exceeds the detail threshold. execAdjustPos then moves each object by that shared offset
 * according to the edge name passed in.
 */
using UnityEngine;
using MyLibrary;

namespace MyNgui
{
	public class Scalable : MonoBehaviour
	{
		/// <summary>
		/// Vertical measures width over height; Horizontal measures height over width.
		/// </summary>
		public enum enumDirection
		{
			Vertical,
			Horizontal
		};

		/// <summary>
		/// The vertical table handles only Size640 and Size1080, the horizontal one only Size1136
		/// and Size1920; any other pairing yields a coefficient of 0.
		/// </summary>
		public enum enumWidthSize
		{
			Size640,
			Size1080,
			Size1136,   // Size1920の1/1.690倍
			Size1920    // Size1136の1.690倍
		};

		public static bool bScalable;
		public static float fScalableDiffPos = 0;
		public static enumDirection E_Direction = enumDirection.Vertical;
		public static enumWidthSize E_WidthSize;
		/// <summary>
		/// A rounded ratio exactly equal to this skips adjustment; the matching Detail value is
		/// both the threshold and the base the excess is measured from.
		/// </summary>
		public static float fJudgeScaleVertical = 0.56f;
		public static float fJudgeScaleDetailVertical = 0.5633188f;
		public static float fJudgeScaleHorizontal = 0.56f;
		public static float fJudgeScaleDetailHorizontal = 0.5626535f;
		/// <summary>
		/// Ranges are tested top to bottom and overlap at their edges, so the first match wins:
		/// 0.61 takes the 0.59–0.61 branch, and the 0.58 branch only receives ratios below
		/// 0.59000003. Ratios outside every range use the same values as 0.61–0.63.
		/// </summary>
		public static float getScalableVerticalCoefficient(float fSplitRatio)
		{
			// 594.65ピクセル単位で調整すると丁度いい。それに基づき係数作製。
			if((0.66f <= fSplitRatio) && (fSplitRatio <= 0.68f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 857.5318f;
					case enumWidthSize.Size1080:
						return 1451.8114f;
				}
			}
			else if((0.74f <= fSplitRatio) && (fSplitRatio <= 0.76f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 756.23267f;
					case enumWidthSize.Size1080:
						return 1287.5562f;
				}
			}
			else if((0.59000003f <= fSplitRatio) && (fSplitRatio <= 0.61f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 969.88245f;
					case enumWidthSize.Size1080:
						return 1635.714f;
				}
			}
			else if((0.61f <= fSplitRatio) && (fSplitRatio <= 0.63f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 916.0003f;
					case enumWidthSize.Size1080:
						return 1553.8953f;
				}
			}
			else if((0.58f <= fSplitRatio) && (fSplitRatio <= 0.59999996f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 961.7992f;
					case enumWidthSize.Size1080:
						return 1709.0406f;
				}
			}
			else
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size640:
						return 916.0003f;
					case enumWidthSize.Size1080:
						return 1553.8953f;
				}
			}

			return 0;
		}

		/// <summary>
		/// Same range order and fallback as the vertical table, keyed by the horizontal width
		/// sizes.
		/// </summary>
		public static float getScalableHorizontalCoefficient(float fSplitRatio)
		{
			Debug.Log("fSplitRatio => " + fSplitRatio);
			// キャラメインで105上にずらして(480-375).972調整すると丁度いい。それに基づき係数作製。
			if((0.66f <= fSplitRatio) && (fSplitRatio <= 0.68f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 846.04645f;
					case enumWidthSize.Size1920:
						return 1448.2483f;
				}
			}
			else if((0.74f <= fSplitRatio) && (fSplitRatio <= 0.76f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 754.2636f;
					case enumWidthSize.Size1920:
						return 1289.1678f;
				}
			}
			else if((0.59000003f <= fSplitRatio) && (fSplitRatio <= 0.61f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 930.6377f;
					case enumWidthSize.Size1920:
						return 1633.3508f;
				}
			}
			else if((0.61f <= fSplitRatio) && (fSplitRatio <= 0.63f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 900.6692f;
					case enumWidthSize.Size1920:
						return 1555.8206f;
				}
			}
			else if((0.58f <= fSplitRatio) && (fSplitRatio <= 0.59999996f))
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 955.51385f;
					case enumWidthSize.Size1920:
						return 1668.8157f;
				}
			}
			else
			{
				switch(E_WidthSize)
				{
					case enumWidthSize.Size1136:
						return 900.6692f;
					case enumWidthSize.Size1920:
						return 1555.8206f;
				}
			}
			return 0;
		}

		/// <summary>
		/// Early returns leave fScalableDiffPos unchanged, so it keeps 0 or the last computed
		/// offset.
		/// </summary>
		public static void getDiffPos()
		{
			if(E_Direction == enumDirection.Vertical)
			{
				float fWinTmp = (float)Screen.width / (float)Screen.height;
				float fSettingTmp = (float)MyMethod.ToHalfAdjust(fWinTmp, 2);
				
				if(fSettingTmp == fJudgeScaleVertical)return;
				float fBiggerValue;
				if(fJudgeScaleDetailVertical < fWinTmp)
					fBiggerValue = (fWinTmp - fJudgeScaleDetailVertical);
				else
					return;

				// For 1080×1620 the exact ratio is 0.6667; if it rounds to 0.67 with Size1080, the
				// coefficient is 1451.8114 and the offset is (0.6667 − 0.5633) × 1451.81 ≈ 150.
				float fDiffTmp = getScalableVerticalCoefficient(fSettingTmp);
				fScalableDiffPos = fBiggerValue * fDiffTmp;
			}
			else
			{
				// Height over width here, compared against the horizontal thresholds.
				float fWinTmp = (float)Screen.height / (float)Screen.width;
				float fSettingTmp = (float)MyMethod.ToHalfAdjust(fWinTmp, 2);
				
				if(fSettingTmp == fJudgeScaleHorizontal)return;

				float fBiggerValue;
				if(fJudgeScaleDetailHorizontal < fWinTmp)
					fBiggerValue = (fWinTmp - fJudgeScaleDetailHorizontal);
				else
					return;

				float fDiffTmp = getScalableHorizontalCoefficient(fSettingTmp);
				fScalableDiffPos = fBiggerValue * fDiffTmp;
			}
		}

		/// <summary>
		/// Top moves the object down and Under moves it up by the offset; Left moves it right and
		/// Right moves it left. Any other string leaves it untouched, and for the four handled
		/// names z is reset to 0.
		/// </summary>
		public static void execAdjustPos(GameObject goObj, string strAdjustType)
		{
			switch(strAdjustType)
			{
				case "Top":
					goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x, (goObj.transform.localPosition.y - fScalableDiffPos), 0);
					break;
				case "Under":
					goObj.transform.localPosition = new Vector3(goObj.transform.localPosition.x, (goObj.transform.localPosition.y + fScalableDiffPos), 0);
					break;
				case "Left":
					goObj.transform.localPosition = new Vector3((goObj.transform.localPosition.x + fScalableDiffPos), goObj.transform.localPosition.y, 0);
					break;
				case "Right":
					goObj.transform.localPosition = new Vector3((goObj.transform.localPosition.x - fScalableDiffPos), goObj.transform.localPosition.y, 0);
					break;
			}
		}
	}
}
