/*
 * Static helpers shared across the game: a screen-wide fade overlay kept in static fields,
 * rounding and tween-duration math, parenting and instantiation of Resources prefabs, BtnMng
 * setup, destruction by tag, food-list upkeep and audio loading. The fade calls share goFade and
 * twaFade. startFadeOut or startFadeIn creates the overlay on first use and reuses it while it
 * exists, and endFade, run when the tween finishes, destroys it and clears both fields. All
 * setParrent overloads end in setParrentExec, and setBm ends in setBmExec.
 */
using UnityEngine;
using System.Collections.Generic;

//■===================○ 　便利関数　○===================■
namespace MyLibrary{
	public class MyMethod : MonoBehaviour {
		
		//■================================○ プリセットUI　　　 ○===================================■
		static GameObject 	goFade;		//全体暗転用GameObject
		/// <summary>
		/// Tween on goFade, fetched after each Begin so its onFinished list can be set; endFade
		/// clears it.
		/// </summary>
		static TweenAlpha	twaFade;
		static EventDelegate.Callback ox;
		static EventDelegate.Callback oy;
	
		//■================================================================●暗転表示
		public static void startFadeOut(ref GameObject goParrent,float time=2.4f,bool bAutoDel=true){
			
			// An overlay that still exists, whether mid-fade or kept by a call with bAutoDel
			// false, is retargeted rather than stacked under a second one.
			if(!goFade){
				goFade=setInstantiate("Common/CommonBlackOut");
				setParrent(ref goFade,ref goParrent,Vector3.one,Vector3.zero,"None");
			}
			TweenAlpha.Begin(goFade,time,1.0f);
			twaFade=goFade.GetComponent<TweenAlpha>();
			// With bAutoDel false the overlay stays opaque until a later startFadeIn fades it.
			// EventDelegate.Set replaces any callbacks already on onFinished.
			if(bAutoDel){
				EventDelegate.Set(twaFade.onFinished,endFade);
			}
		}
		//■================================================================●暗転消すよ
		public static void startFadeIn(ref GameObject goParrent,float time=2.4f){
			// If an overlay already exists, such as one kept by startFadeOut, it is reused instead
			// of loading CommonBlackIn, and the fade starts from its current alpha.
			if(!goFade){
				goFade=setInstantiate("Common/CommonBlackIn");
				setParrent(ref goFade,ref goParrent,Vector3.one,Vector3.zero,"None");
			}
			TweenAlpha.Begin(goFade,time,0.0f);
			twaFade=goFade.GetComponent<TweenAlpha>();
			EventDelegate.Set(twaFade.onFinished,endFade);
		}
		
		//■================================================================●フェードの終了処理
		static void endFade(){
				// The destroy waits 0.3 s, but the fields clear at once, so a fade started in that
				// window builds a fresh overlay while the old one is still shown.
				Destroy(goFade ,0.3f);
				goFade=null;
				twaFade=null;
				Resources.UnloadUnusedAssets();		//使われなくなったアセットの解放命令 Resourceフォルダ内専用
		}
		
		//■================================================================●暗転ON・OFF
		public static void FadeOnOff(bool OnOff){
			// Does nothing when no overlay exists.
			if(goFade){
				goFade.SetActive(OnOff);
			}
		}
		//■================================================================●数値の四捨五入関数
		public static double ToHalfAdjust(double dValue, int iDigits)
		{
		  // Rounds halves away from zero. For example, 1.25 with 1 digit gives 12.5 + 0.5 = 13,
		  // then 1.3; -1.25 gives ceil(-13) = -13, then -1.3.
		  double iCoef = System.Math.Pow(10, iDigits );
		  return dValue > 0 ?
		    System.Math.Floor((dValue * iCoef) + 0.5) / iCoef :
		    System.Math.Ceiling((dValue * iCoef) - 0.5) / iCoef;
		}
		
		//■================================○ オブジェクト設定系 ○===================================■
		
		//■================================================================●座標・大きさ
		public static void setLocalScale(ref GameObject goObj,Vector3 v3Scale){
			goObj.transform.localScale	=v3Scale;							//表示サイズ
		}
		public static void setLocalPosition(ref GameObject goObj,Vector3 v3Pos){
			goObj.transform.localPosition	=v3Pos;							//表示場所
		}
		public static void setLocalRotate(ref GameObject goObj,Vector3 v3Rotate){
			goObj.transform.rotation	=Quaternion.Euler(v3Rotate);	//回転角度
		}
		
		//■================================================================●TWPの再生時間
		public static float getTwpDurationTime(float fXStartPos,float fXEndPos,float fYStartPos,float fYEndPos,float fBaseTime){
			// Duration is the X distance plus the Y distance, rounded to a whole number, times
			// fBaseTime. For example, (0,0) to (30,-40.4) gives 70.4, then 70, then 0.7 with a
			// base of 0.01.
			float fLenghtPos=0;
			float fReturnTime=0;
			//Yの距離差(絶対値)
			if(fYStartPos<fYEndPos){
				fLenghtPos+=fYEndPos-fYStartPos;
			}else{
				fLenghtPos+=fYStartPos-fYEndPos;
			}
			//Xの距離差(絶対値)
			if(fXStartPos<fXEndPos){
				fLenghtPos+=fXEndPos-fXStartPos	;
			}else{
				fLenghtPos+=fXStartPos-fXEndPos	;
			}
			//補正
			fLenghtPos=Mathf.RoundToInt(fLenghtPos);
			fReturnTime=fLenghtPos*fBaseTime;
			return fReturnTime;
		}
		
		//■================================================================●GameObjectをInstanceして親子関係にセット
		public static void setParrent(ref GameObject goChild,ref GameObject goParrent	//大きいのは省略出来ない
									,Vector3 v3Scale,Vector3 v3Pos,string strAdjustType="Under")
		{
			

			// A null value falls back to Under, the same as omitting the argument.
			if(strAdjustType==null){
				strAdjustType="Under";
			}
			setParrentExec(ref goChild,ref goParrent,v3Scale,v3Pos,strAdjustType);
		}
		//■================================================================●GameObjectをInstanceして親子関係にセット
		public static void setParrent(ref GameObject goChild,ref GameObject goParrent
									,string strAdjustType="Under")
		{
			if(strAdjustType==null){
				strAdjustType="Under";
			}
			// The local position is read before reparenting and reapplied under the new parent, so
			// the child keeps its old local numbers while its scale resets to one.
			setParrentExec(ref goChild,ref goParrent,Vector3.one,goChild.transform.localPosition,strAdjustType);
		}
		public enum ChildDepthType { Under, None }
		public static void setParrent(ref GameObject goChild,ref GameObject goParrent,Vector3 v3Scale,Vector3 v3Pos,ChildDepthType adjustType){
			// Passes the member's name, "Under" or "None", as the adjust string.
			setParrent(ref goChild,ref goParrent,v3Scale,v3Pos,adjustType.ToString());
		}
		//■================================================================●GameObjectをInstanceして親子関係にセット(リスト群用)
		public static void setParrent(ref List<MyDataType.ObjFoodType> refList,ref GameObject goParrent
									,Vector3 v3Scale,Vector3 v3Pos
									,string strAdjustType="Under")
		{
			// Acts on the last entry, so it must follow an add, and an empty list throws. The
			// struct is a copy, but goObj refers to the real object, so the reparenting reaches
			// it.
			MyDataType.ObjFoodType objReferenceFoodType=refList[refList.Count-1];
			if(strAdjustType==null){
				strAdjustType="Under";
			}
			setParrentExec(ref objReferenceFoodType.goObj,ref goParrent,v3Scale,v3Pos,strAdjustType);
		}
		
		//■================================================================●親スケールセットの実態
		public static void setParrentExec(ref GameObject goChild,ref GameObject goParrent
									,Vector3 v3Scale,Vector3 v3Pos,string strAdjustType){
			// Parenting comes first, so the scale and position that follow are set in the new
			// parent's local space.
			goChild.transform.parent=goParrent.transform;
			setLocalScale(ref goChild,v3Scale);
			setLocalPosition(ref goChild,v3Pos);
			MyNgui.Scalable.execAdjustPos(goChild,strAdjustType);
		}
		
		//■================================================================●Prefabの複製
		public static GameObject setInstantiate(ref GameObject goPrefab){
			return Instantiate(goPrefab) as GameObject;
		}
		public static GameObject setInstantiate(string strPrefabPath){
			return Instantiate(Resources.Load(strPrefabPath)) as GameObject;
		}

		//■================================================================●BtnMng情報の取得
		public static void setBm(ref GameObject goTarget
								,string strFuncName
								,MyDataType.EnumBtnTarget BtnTarget=MyDataType.EnumBtnTarget.MainPanel
								,string[] strArrArg=null
								,bool bWait=false)
		{
			setBmExec(ref goTarget,ref strFuncName,ref BtnTarget,ref strArrArg,ref bWait);
		}
		
		//実態
		public static void setBmExec(ref GameObject goTarget
								,ref string strFuncName
								,ref MyDataType.EnumBtnTarget BtnTarget
								,ref string[] strArrArg
								,ref bool bWait)
		{
			// A null name returns before the component is touched.
			if(strFuncName==null){return;}
		
			// goTarget must carry a BtnMng, or the assignments below throw.
			BtnMng scBtn=goTarget.GetComponent<BtnMng>();
			scBtn.strFuncName	=strFuncName	;
			scBtn.BtnTarget		=BtnTarget		;
			// A null array keeps the arguments the button already had.
			if(strArrArg!=null){
				scBtn.strArrArg		=strArrArg		;
			}
			scBtn.bWait			=bWait			;
		
			// Clears the caller's name, argument array and wait flag through ref but keeps
			// BtnTarget. Calls through setBm clear only setBm's own parameters.
			scBtn		=null;
			strFuncName	=null;
			strArrArg	=null;
			bWait		=false;
		}
		//■================================================================●タグ名からオブジェクトの削除
		public static void setDestroyTag(string strArg){
			GameObject[] goArrTarget=GameObject.FindGameObjectsWithTag(strArg);
			foreach(GameObject goSingle in goArrTarget){
				// Unity carries out Destroy at the end of the frame, so the objects remain
				// findable until then.
				Destroy(goSingle);
			}
		}
		
		//■================================================================●List配列にオブジェクトデータを add
		public static void addListLastFood(ref List<MyDataType.ObjFoodType> refList,int iNum,int iFoodType,string strPrefabPath)
		{
			// The List indexer returns struct copies, so the new entry is filled in a local and
			// written back at the end; without that write the list would keep the empty struct.
			refList.Add(new MyDataType.ObjFoodType());				//リスト数を１増やす
			MyDataType.ObjFoodType objReferenceFoodType=refList[refList.Count-1];	//参照する構造体
			objReferenceFoodType.goObj	=setInstantiate(strPrefabPath);
			objReferenceFoodType.iNum=iNum;
			objReferenceFoodType.iFoodType=iFoodType;
			// Each lookup yields null for a component the prefab lacks; bmObj and twcObj are left
			// unset here.
			objReferenceFoodType.bcObj	=objReferenceFoodType.goObj.GetComponent<BoxCollider>();
			objReferenceFoodType.uiwObj	=objReferenceFoodType.goObj.GetComponent<UIWidget>();
			objReferenceFoodType.uisObj	=objReferenceFoodType.goObj.GetComponent<UISprite>();
			objReferenceFoodType.uisaObj=objReferenceFoodType.goObj.GetComponent<UISpriteAnimation>();
			objReferenceFoodType.twpObj	=objReferenceFoodType.goObj.GetComponent<TweenPosition>();
			objReferenceFoodType.twsObj	=objReferenceFoodType.goObj.GetComponent<TweenScale>();
			
			refList[refList.Count-1]=objReferenceFoodType;
		}
		
		//■================================================================●List配列のTargetと同じ番号のデータを取得
		public static int getFoodTargetNum(ref List<MyDataType.ObjFoodType> refList,int iNum){
			// Returns the index of the first entry whose iNum matches, or 9999 when none does, so
			// callers must test for 9999 before indexing.
			for(int i=0;i<refList.Count;i++){
				if(refList[i].iNum==iNum){
					return i;
				}
			}
			return 9999;
		}
		//■================================================================●AudioClip処理
		public static AudioClip _AudioClipLoadRetrun(string AudioName,bool VoiceFlg = false)
		{
			//渡した音源名からVoiceまたはAudioフォルダのファイルを参照し音楽格納
			AudioClip AC = null;

			// The path is relative to a Resources folder. The as cast yields null when nothing
			// loads there or the asset is not an AudioClip.
			if(VoiceFlg)
			{
				AC = Resources.Load("Voice/"+AudioName ) as AudioClip;
                
			}else{
				AC = Resources.Load("Audio/"+AudioName ) as AudioClip;
               
            }
			return AC;
		}

	}
}
