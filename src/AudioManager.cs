using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton that owns fixed pools of AudioSource components, all added to its own GameObject. For
/// each category, slot i ties together name[i], source[i] and the not-stop flag[i] across three
/// parallel arrays.
/// </summary>
public class AudioManager : MonoBehaviour {

	public static AudioManager instance;

	// 소스의 최대 갯수
	private const int MAX_BGM_SOURCE = 5;
	/// <summary>
	/// When every slot of a pool holds a name, SetAudio still loads the clip but finds no free
	/// slot. The sound is then never registered, and Play for that name does nothing.
	/// </summary>
	private const int MAX_SE_SOURCE = 20;
	private const int MAX_VOICE_SOURCE = 15;


	private IEnumerator IE_coroutine;


	[System.NonSerialized]
	private bool bSoundFlg = true;
	// 배경음 볼륨
	private float fBGMVolume = 0.6f;
	private float fSEVolume = 0.15f;
	private float fSEVolumeDefalut = 0.75f;
	// 배경음명
	private string[] BGMname = new string[MAX_BGM_SOURCE];
	// 배경음 소스
	private AudioSource[] BGMsource = new AudioSource[MAX_BGM_SOURCE];
	// 정지시키지 않는 배경음 체크
	private bool[] bl_BGM_NotStop = new bool[MAX_BGM_SOURCE];

	// 효과음명
	private string[] SEname = new string[MAX_SE_SOURCE];
	// 효과음 소스
	private AudioSource[] SEsource = new AudioSource[MAX_SE_SOURCE];
	// 정지시키지 않는 효과음 체크
	private bool[] bl_SE_NotStop = new bool[MAX_SE_SOURCE];

	// 음성명
	private string[] VOICEname = new string[MAX_VOICE_SOURCE];
	// 음성 소스
	private AudioSource[] VOICEsource = new AudioSource[MAX_VOICE_SOURCE];
	// 정지시키지 않는 음성 체크
	private bool[] bl_VOICE_NotStop = new bool[MAX_VOICE_SOURCE];



	void Awake(){
		AwakeAudioManager ();
	}

	// 수정 20150916 업데이트시 MANAGER가 파케되는것을 막기 위해 메소드로 수정
	public void AwakeAudioManager(){
		// The first instance wins and survives scene loads. A later copy destroys its own
		// GameObject, and its OnDestroy then works only on that copy's own empty pools.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Destroy (gameObject);
		}
	}


	public  bool getSoundFlg(){
		// Sound counts as on only when the stored "iAudio" value is exactly 1. Any other value
		// means off.
		if (UserDataManager.Data.getUserData ("iAudio") == 1) {
			return true;
		} else {
			return false;
		}
	}

	public float getBGMVol(){
		return fBGMVolume;
	}

	public float getSEVol(){
		return fSEVolume;
	}
	public float getSEVolDefault(){
		return fSEVolumeDefalut;
	}

	// 상속 되지 않는 이벤트
	void  OnApplicationQuit (){
	}
	
	void OnDestroy(){
		// Stop and destroy both run forced, so slots marked not-stop are released too.
		_Audio_StopALL ();
		_Audio_DestroyALL ();
	}


	// 사운드 제어용 매소드 ============================================================================================================
	public void _Audio_StopALL(){
		_BGM_StopALL (true);
		_SE_StopALL (true);
		_VOICE_StopALL (true);
	}


	public void _Audio_DestroyALL(){

		// IE_coroutine holds only the most recently started fade. Starting another fade replaces
		// the reference.
		if (IE_coroutine != null) {
			StopCoroutine (IE_coroutine);
			IE_coroutine = null;
		}

		_BGM_DestroyALL (true);
		_SE_DestroyALL (true);
		_VOICE_DestroyALL (true);
	}

	// BGM ------------------------------------------------------

	public void _BGM_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1f, bool LoopFlg = true){
		// Unlike SE and VOICE, BGM registers as looping by default.
		SetAudio (MAX_BGM_SOURCE, AudioClipLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, DoNotPlayFlg, Volume, LoopFlg);
		return;
	}

	// 사운드를 재생합니다.
	public void _BGM_Play(string AudioLoadName){

		// 사운드 플래그
		if (!getSoundFlg()) {
			return;
		}

		// This does not register the clip. Only a name already added through _BGM_SetData will
		// play, whereas the SE and VOICE Play methods register first.
		PlayAudio (MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource);
	}

	// 사운드를 정지 시킵니다. 플레이가 중단됩니다. 빈 인수는 전체 정지를 의미합니다. 전체 정지 시 bl_NotStop가 true 인 사운드는 정지하지 않습니다
	public void _BGM_Stop(params string[] AudioLoadName){
		StopAudio (MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, false);
	}

	// 사운드가 끊어 지지 않고 소리를 점차 낮 춥니 다.
	public void _BGM_EffectStop(string AudioLoadName, float StopTime){
		EffectStopAudio (MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource,StopTime);
	}

	// 모든 사운드를 정지 시킵니다.
	public void _BGM_StopALL(bool Forced_Stop = false){
		// An empty name list means every slot. Forced_Stop decides whether slots flagged not-stop
		// are spared.
		string[] sTmp = new string[0];
		StopAudio (MAX_BGM_SOURCE, sTmp, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, Forced_Stop);
	}

	// 사운드 파기. AudioClip도 파기됩니다. 빈 인수는 전체 폐기를 의미합니다.
	public void _BGM_Destroy(params string[] AudioLoadName){
		DestroyAudio (MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, false);
	}

	// 모든 사운드 파기. AudioClip도 파기됩니다.
	public void _BGM_DestroyALL(bool Forced_Destroy = false){
		string[] sTmp = new string[0];
		DestroyAudio (MAX_BGM_SOURCE, sTmp, ref BGMname, ref BGMsource, ref bl_BGM_NotStop, Forced_Destroy);
	}

	// 읽은 Audio 길이 반환
	public float _BGM_ReturnAudioLength(string AudioLoadName){
		return ReturnAudioLength (MAX_BGM_SOURCE, AudioLoadName, ref BGMname, ref BGMsource);
	}


	// SE ------------------------------------------------------
	// 수정 20150922
	public void _SE_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1f, bool LoopFlg = false){
		SetAudio (MAX_SE_SOURCE, AudioClipLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop, DoNotPlayFlg, Volume, LoopFlg);
		return;
	}

	// 사운드를 재생합니다.
	public void _SE_Play(string AudioLoadName, bool LoopFlg = false){

		// 사운드 플래그
		if (!getSoundFlg()) {
			return;
		}
		// SetData returns early for a name that is already registered. The Volume and LoopFlg
		// given here therefore apply only on first registration, and later calls keep the first
		// settings.
		_SE_SetData (AudioLoadName, false, 1f, LoopFlg);

		PlayAudio (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
	}

	// 사운드를 재생합니다.
	public void _SE_PlayVolume(string AudioLoadName,  float Volume = 1f,bool LoopFlg = false){

		// 사운드 플래그
		if (!getSoundFlg()) {
			return;
		}
		_SE_SetData (AudioLoadName, false, Volume, LoopFlg);

		PlayAudio (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
	}

	// 사운드를 정지 시킵니다. 플레이가 중단됩니다. 빈 인수는 전체 정지를 의미합니다. 전체 정지 시 bl_NotStop가 true 인 사운드는 정지하지 않습니다
	public void _SE_Stop(params string[] AudioLoadName){
		StopAudio (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop, false);
	}

	// 사운드가 끊어 지지 않고 소리를 점차 낮 춥니 다.
	public void _SE_EffectStop(string AudioLoadName, float StopTime){
		EffectStopAudio (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, StopTime);
	}

	// 모든 사운드를 정지 시킵니다.
	public void _SE_StopALL(bool Forced_Stop = false){
		string[] sTmp = new string[0];
		StopAudio (MAX_SE_SOURCE, sTmp, ref SEname, ref SEsource, ref bl_SE_NotStop, Forced_Stop);
	}

	// 사운드 파기. AudioClip도 파기됩니다. 빈 인수는 전체 폐기를 의미합니다.
	public void _SE_Destroy(params string[] AudioLoadName){
		DestroyAudio (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource, ref bl_SE_NotStop, false);
	}

	// 모든 사운드 파기. AudioClip도 파기됩니다.
	public void _SE_DestroyALL(bool Forced_Destroy = false){
		string[] sTmp = new string[0];
		DestroyAudio (MAX_SE_SOURCE, sTmp, ref SEname, ref SEsource, ref bl_SE_NotStop, Forced_Destroy);
	}

	// 읽은 Audio 길이 반환
	public float _SE_ReturnAudioLength(string AudioLoadName){
		return ReturnAudioLength (MAX_SE_SOURCE, AudioLoadName, ref SEname, ref SEsource);
	}




	// VOICE ------------------------------------------------------
	public void _VOICE_SetData(string AudioClipLoadName, bool DoNotPlayFlg = false, float Volume = 1f, bool LoopFlg = false
		, bool VoiceFlg = false
	){
		// VoiceFlg is only passed on to the clip loader.
		SetAudio (MAX_VOICE_SOURCE, AudioClipLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, DoNotPlayFlg, Volume, LoopFlg,VoiceFlg);
		return;
	}

	// 사운드를 재생합니다.
	public void _VOICE_Play(string AudioLoadName, bool LoopFlg = false,bool VoiceFlg = true){

		// 사운드 플래그
		if (!getSoundFlg()) {
			return;
		}

		// VoiceFlg defaults to true here but to false in _VOICE_SetData.
		_VOICE_SetData (AudioLoadName, false, 1f, LoopFlg,VoiceFlg);

		PlayAudio (MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource);
	}

	// 사운드를 정지 시킵니다. 플레이가 중단됩니다. 빈 인수는 전체 정지를 의미합니다. 전체 정지 시 bl_NotStop가 true 인 사운드는 정지하지 않습니다
	public void _VOICE_Stop(params string[] AudioLoadName){
		StopAudio (MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, false);
	}

	// 모든 사운드를 정지 시킵니다.
	public void _VOICE_StopALL(bool Forced_Stop = false){
		string[] sTmp = new string[0];
		StopAudio (MAX_VOICE_SOURCE, sTmp, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, Forced_Stop);
	}

	// 사운드 파기. AudioClip도 파기됩니다. 빈 인수는 전체 폐기를 의미합니다.
	public void _VOICE_Destroy(params string[] AudioLoadName){
		DestroyAudio (MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, false);
	}

	// 모든 사운드 파기. AudioClip도 파기됩니다.
	public void _VOICE_DestroyALL(bool Forced_Destroy = false){
		string[] sTmp = new string[0];
		DestroyAudio (MAX_VOICE_SOURCE, sTmp, ref VOICEname, ref VOICEsource, ref bl_VOICE_NotStop, Forced_Destroy);
	}

	// 읽은 Audio 길이 반환
	public float _VOICE_ReturnAudioLength(string AudioLoadName){
		return ReturnAudioLength (MAX_VOICE_SOURCE, AudioLoadName, ref VOICEname, ref VOICEsource);
	}




	// 사운드 제어용 메소드 ============================================================================================================



	// 사운드 데이터 설정
	private void SetAudio(int IndexCount , string LoadName, ref string[] AudioName, 
		ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType, 
		bool DoNotPlayFlg = false, float AuVolume =1f, bool LoopFlg = true,bool VoiceFlg = false
	){

		// While sound is off nothing is registered, so clips set during that time must be set
		// again once sound is turned on.
		if ( !getSoundFlg() ) {  
			return;
		}

		// 이미 읽어들인 경우 메소드를 종료한다
		for(int i=0; i < IndexCount; ++i){
			// A name occupies at most one slot. Re-setting it leaves its volume, loop and not-stop
			// flag unchanged.
			if (LoadName == AudioName [i]) {
				return;
			}
		}


		// AudioClip 을 읽어들인다
		AudioClip _Audio = MyLibrary.MyMethod._AudioClipLoadRetrun (LoadName ,VoiceFlg);



		// 빈 소스에 설정한다
		for(int i=0; i < IndexCount; ++i){
			// A slot is free when its name is null or zero-length, and the lowest free index is
			// taken. With no free slot, the loaded clip is dropped and nothing is added.
			if (AudioName [i] == null || AudioName [i].Length == 0) {

				// 읽어들인 AudioClip 명을 넣는다
				AudioName [i] = LoadName;
				// 정지시키지 않는 플래그
				bl_NotStopType [i] = DoNotPlayFlg;

				// 오브젝트에 AudioSource를 추가 해 준다
				AudioSourceType [i] = gameObject.AddComponent<AudioSource> ();

				// 플레이 중일 가능성이 있기 때문에 정지시킴
				AudioSourceType [i].Stop ();

				// AudioClip을 넣는다
				AudioSourceType [i].clip = _Audio;
				// 볼륨 조절
				AudioSourceType [i].volume = AuVolume;
				// 루프 지정
				AudioSourceType [i].loop = LoopFlg;

				_Audio = null;
				return;
			}
		}
		_Audio = null;
	}


	// 사운드 재생
	private void PlayAudio (int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType)
	{

		if (!getSoundFlg()) {
			return;
		}

		for (int i = 0; i < IndexCount; i++) {
			// AudioName 과 매개변수가 일치하고, AudioSource 가 null 이 아닌경우
			if (LoadName == AudioName [i] && null != AudioSourceType [i]) {
				// Stop then Play restarts the clip from the start. Because each name has one
				// source, the same sound never overlaps itself.
				AudioSourceType [i].Stop ();
				AudioSourceType [i].Play ();
				return;
			}
		}
	}



	// 사운드 정지
	private void StopAudio (int IndexCount, string[] LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType, bool Forced_Stop = false)
	{

		// 매개 변수가 빈 경우
		if (LoadName.Length == 0) {  
			for (int i = 0; i < IndexCount; i++) {

				// 오디오 소스가 null이 아닐 때
				if (null != AudioSourceType [i]) {

					// 강제로 정지 시키지 않고, bl_NotStop이 true일 때는 정지하지 않음
					if (Forced_Stop || !bl_NotStopType [i]) {
						AudioSourceType [i].Stop ();
					}
				}
			}

			// 매개 변수가 있는 경우
		} else {
			// Stopping by name ignores the not-stop flag, and names that are not registered are
			// skipped. The break is enough because names are unique per pool.
			for (int a = 0; a < LoadName.Length; a++) {
				for (int i = 0; i < IndexCount; i++) {
					if (LoadName [a] == AudioName [i] && null != AudioSourceType [i]) {
						AudioSourceType [i].Stop ();
						break;
					}
				}
			}
		}
	}


	// 사운드 정지
	private void EffectStopAudio (int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, float StopTime)
	{

		for (int i = 0; i < IndexCount; i++) {

			if (LoadName == AudioName [i] && null != AudioSourceType [i]) {
				IE_coroutine = IE_EffectStopAudio (i , AudioSourceType,StopTime);
				StartCoroutine (IE_coroutine);
				break;
			}
		}
	}

	/// <summary>
	/// Volume falls linearly from its starting value to 0 over StopTime seconds. For example, with
	/// a start of 0.6 and StopTime 2, after 0.5 s the volume is 1.5 * 0.6 / 2 = 0.45.
	/// </summary>
	private IEnumerator IE_EffectStopAudio(int IndexCount,AudioSource[] AudioSourceType,float StopTime){

		float fStopTime = StopTime;

		float fVol = AudioSourceType[IndexCount].volume;

		do{
			fStopTime -= Time.deltaTime;
			if (fStopTime <= 0f) {
				fStopTime = 0f;
			}

			// The fade ends early if the source has been destroyed or was stopped by another call.
			// The coroutine holds the same array object, so a slot nulled by DestroyAudio is seen
			// here.
			if (null == AudioSourceType [IndexCount] || !AudioSourceType[IndexCount].isPlaying) {
				break;
			}

			AudioSourceType [IndexCount].volume = fStopTime * fVol / StopTime;

			yield return 0;

		}while(fStopTime != 0f);

		// The source may have been destroyed while the fade was running.
		if (null != AudioSourceType [IndexCount]) {
			AudioSourceType [IndexCount].Stop ();
			AudioSourceType [IndexCount].volume = fVol;
		}
		IE_coroutine = null;
		yield break;
	}

	// 사운드 개체, 소리 파기
	private void DestroyAudio (int IndexCount, string[] LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType, ref bool[] bl_NotStopType, bool Forced_Destroy = false)
	{

		// 매개 변수가 빈 경우(전체 파기)
		if (LoadName.Length == 0) {  
			// Every call, even one with no match, ends with Resources.UnloadUnusedAssets, which
			// frees clips that are no longer referenced after the clip fields are cleared.
			// Destroying by name ignores the not-stop flag.
			for (int i = 0; i < IndexCount; i++) {

				// NULL이 아닐 때
				if (null != AudioSourceType [i]) {

					// 강제로 파괴하지 않고, bl_NotDestroy가 true일 때는 파괴하지 않음
					if (Forced_Destroy || !bl_NotStopType [i]) {
						AudioSourceType [i].Stop ();
						AudioSourceType [i].clip = null; // AudioClip 비우기
						AudioName [i] = null; // 사운드 명 비우기
						bl_NotStopType [i] = false; // 멈추지 않음
						Destroy(AudioSourceType[i]); // 사운드 소스 파괴
						AudioSourceType [i] = null; // 사운드 소스 비우기
					}
				}
			}
			// 매개 변수가 있는 경우
		} else {
			for (int a = 0; a < LoadName.Length; a++) {
				for (int i = 0; i < IndexCount; i++) {
					if (LoadName [a] == AudioName [i] && null != AudioSourceType [i]) {
						AudioSourceType [i].Stop ();
						AudioSourceType [i].clip = null; // AudioClip 비우기
						AudioName [i] = null; // 사운드 명 비우기
						bl_NotStopType [i] = false; // 멈추지 않음
						Destroy(AudioSourceType[i]); // 사운드 소스 파괴
						AudioSourceType [i] = null; // 사운드 소스 비우기

						break;
					}
				}
			}
		}

		// 수정 20151020 Resource.Load 로 불러온 데이터도 삭제할 수 있음
		Resources.UnloadUnusedAssets (); // 메모리에 남아있는 에셋데이터 삭제
	}

	private float ReturnAudioLength(int IndexCount, string LoadName, ref string[] AudioName, ref AudioSource[] AudioSourceType)
	{

		// A name that is empty or not registered gives 0. LoadName must not be null.
		if (LoadName.Length != 0) {
			for (int i = 0; i < IndexCount; i++) {

				// 일치하는 소스가 있으면 길이를 반환한다
				if (null != AudioSourceType [i] && LoadName == AudioName [i]) {
					return AudioSourceType [i].clip.length;
				}
			}
		}

		return 0f;
	}


}
