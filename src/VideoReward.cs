/*
 * Handles movie reward callbacks. A finished movie restores portrait orientation, grants at most
 * one pending reward when AdsManager allows it, and reloads the movie; a failed movie also
 * restarts the background music.
 */
using UnityEngine;
using System.Collections;

public class VideoReward : MonoBehaviour {

	public void  MovieRewardCallback(System.Collections.ArrayList vars){
		
		// Callback values arrive in order: status, ad network key, app ID.
		int status = (int)vars[0];			//ビデオ再生状態
		string adnetworkKey = (string)vars[1];
		string appID = (string)vars[2];
				
				
				
				switch ((AdfurikunMovieRewardUtility.ADF_MovieStatus)status) {
				case (AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_PLAYING):
						break;
				case (AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_PLAYSTART):
						break;
				case (AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_OK):
						Screen.orientation = ScreenOrientation.Portrait;
		

						if(AdsManager.instance.MoviReward){
							Get_RewardItem();
						}
						AdsManager.instance.ReloadMovie ();
						break;
				case (AdfurikunMovieRewardUtility.ADF_MovieStatus.ADF_MOVIE_NG):
						Screen.orientation = ScreenOrientation.Portrait;
						AdsManager.instance.ReloadMovie ();
						// The music track name comes from the InteriorManager on the object tagged
						// Manager.
						AudioController.PlayMusic(GameObject.FindWithTag("Manager").GetComponent<InteriorManager>().getBgSoundName(), 1.0f, 0, 0);
						break;
				}
	}
	
	
	//******** 報酬付与関数------------------
	private void Get_RewardItem(){

		// The event life flag is checked first. Each flag is reset to 0 before its reward is
		// granted, so one callback grants only one reward.
		if(UserDataManager.Data.getEventLifeReward() == 1){						//クリックイベントライフ回復
			UserDataManager.Data.setEventLifeReward(0);
			GameObject.FindWithTag("Manager").GetComponent<GameMainManager>().recoverEventLife(1);

		}else if(UserDataManager.Data.getCoinReward() == 1){					//コイン追加
			UserDataManager.Data.setCoinReward(0);

			GameObject.FindWithTag("Manager").GetComponent<GameMainManager>().getMovieCoin();
		}
	}
}
