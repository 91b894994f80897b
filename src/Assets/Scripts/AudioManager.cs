using UnityEngine;

public class AudioManager : TacoBase
{
	private static AudioManager _instance;
	// --------------------------

	public bool m_UpdateVolumeOnEditor;

	// --------------------------

	//Controlling the music via fade
	private bool m_UsingFade = false;
	private bool m_UsingFadeIn;
	private bool m_UsingFadeOut;
	private float m_CurFadeTime;
	private float m_FadeVolume;

	private MusicID m_MusicAux = MusicID.None;
	private float m_FadeDuration = 1f;

	// --------------------------

	[Range(0f, 1f)]
	public float m_MusicMaxVolume;
	[Range(0f, 1f)]
	public float m_SFXMaxVolume;

	/// <summary> Array containing all the music sources to play everything. </summary>
	public AudioSource[] m_MusicSources;

	/// <summary> Array containing all the sound effect sources. </summary>
	public AudioSource[] m_SFXSources;

	/// <summary> Holds the current state of the music. </summary>
	public MusicID m_CurState = MusicID.None;

	/// <summary> Whether the music is unmuted. </summary>
	private bool m_UnmutedMusic = true;

	/// <summary> Whether the sounds are unmuted. </summary>
	private bool m_UnmutedSounds = true;

	[System.Serializable]
	public struct AudioSFX{
		public AudioClip[] m_SFX;
	}

	/// <summary>
	/// The order of these values indexes m_MusicSources. None must stay last and has no source.
	/// </summary>
	public enum MusicID{
		IntroMainTheme =0,
		MainTheme,
		MainThemeIdle,
		IntroMainThemeFlutes,
		MainThemeFlutes,
		MainThemeActivity,
		MuchaSuerteIntro,
		MuchaSuerte,
		FiestaTheme,
		ResetTheme,
		PerkSpaceIntro,
		PerkSpace,
		None
	}

	[SerializeField] private UIToggleButton m_MusicButton;
	[SerializeField] private UIToggleButton m_SoundsButton;

	public AudioSFX[] m_SFXClips;

	/// Variables for Looping SFX
	private int m_SFXLoopIdx = 0;
	private bool m_UsingSFXLoop = false;

	/// Variables for stoppable SFX
	private int m_SFXStoppableIdx = 0;
	private bool m_UsingSFXStoppable = false;
	private float m_SFXStoppableFadeOutETA = 0F;
	private float m_SFXStoppableFadeOutTime = 0.5f;

	/// Variables for controlling "Main Theme" looping and "Level" music conditions
	private bool m_InMainAudioLoop = false;
	private bool m_InTutorial = false;

	private MusicID m_MusicToPlayAfterDelay = MusicID.None;
	private float m_TimeDelay;
	private float m_DelayETA;
	private bool m_WaitingForDelay = false;
	private bool m_UseFadeOnDelay = false;

	private int m_MaxLoopsForIdle = 4;
	private int m_MaxLoopsForFlutes = 2;
	private int m_MaxLoopsForActionTheme = 2;
	private float m_MusicCompletionOffset = 0.3f; // in seconds

	private int m_CurrentTrackLoops = 0;
	private int m_CurrentMainThemeLoops = 0;

	private bool m_ignoreLoopCheck = false;
	private float m_LoopIgnoreTime = 3f;
	private float m_LoopIgnoreETA;
	public static AudioManager Instance
	{
		get {return _instance;}
	}

	void Awake () {
		// When more than one instance wakes, the last one to do so becomes Instance.
		_instance = this;
	}
	/// <summary>
	/// SaveDataManager.Instance has to exist before this call. Only the flags and buttons are set
	/// here, and source volumes pick the flags up on their next play or fade.
	/// </summary>
	public void FakeStart()
	{
		m_UnmutedMusic = SaveDataManager.Instance.GetUnmutedMusic();
		m_UnmutedSounds = SaveDataManager.Instance.GetUnmutedSounds();
		m_MusicButton.DoToggle(m_UnmutedMusic);
		m_SoundsButton.DoToggle(m_UnmutedSounds);
	}

	private void Update(){
		ManageDelay();
		ManageMusicCases();

		DoFades();
	}

	#region -- Music Control --

	public bool IS_IN_TUTORIAL{
		get{return m_InTutorial;}
		set{m_InTutorial = value;}
	}

	public bool IS_IN_MAIN_LOOP{
		get{return m_InMainAudioLoop;}
		set{m_InMainAudioLoop = value;}
	}

	/// <summary>
	/// If any case has any chance to restart from the previous loop setting, it's down here
	/// </summary>
	private void ManageMusicCases(){
		// None equals 12, which is not a valid source index.
		if(m_CurState == MusicID.None) return;

		/* used if the logic has to do something, once a music is on the last second of playing
		 * it will do the correct following action.
		 * e.g. INTRO Main will play and after completing itself will trigger the main theme loop that is this class variable*/

		if(m_ignoreLoopCheck){
			m_LoopIgnoreETA += Time.deltaTime;
			if (m_LoopIgnoreETA > m_LoopIgnoreTime){
				m_ignoreLoopCheck = false;
			}
		}

		// we avoid checking loops on these cases
		if(IgnoreMusicCases()) return;

		// at this point the music is still playing
		if(m_MusicSources[(int)m_CurState].time < m_MusicSources[(int)m_CurState].clip.length - m_MusicCompletionOffset) return;

		// The first frame in the final 0.3s passes and opens a 3s ignore window. Later frames in
		// that window return here, so each pass counts at most one loop.
		if(IgnoreLoopCheck()) return;

		switch (m_CurState)
		{
			// In the main loop, MainTheme alternates with the flutes until it has ended 2 times,
			// then hands over to idle. The sequence is MainTheme, then flutes twice, then
			// MainTheme, then idle, with both counters reset.
			case MusicID.MainTheme:
				if (m_InMainAudioLoop) {
					m_CurrentMainThemeLoops++;
					if (m_CurrentMainThemeLoops < m_MaxLoopsForActionTheme) {
						m_CurrentTrackLoops = 0;
						PlayMusicWithFade(MusicID.MainThemeFlutes, true, true);
						return;
					}
					else {
						m_CurrentTrackLoops = 0;
						m_CurrentMainThemeLoops = 0;
						PlayMusicWithFade(MusicID.MainThemeIdle, true, true);
					}
				}
				else {
					m_CurrentTrackLoops = 0;
					m_CurrentMainThemeLoops = 0;
					PlayMusicWithFade(MusicID.MainThemeFlutes, true, true);
				}
					break;
			case MusicID.MainThemeIdle:
					// Returning before the counter increments keeps the idle track looping for as
					// long as the tutorial flag is set.
					if(m_InTutorial) return;

					m_CurrentTrackLoops++;
					// Idle has to finish 4 times before the flutes come back.
					if(m_CurrentTrackLoops < m_MaxLoopsForIdle)	return;
					m_CurrentTrackLoops = 0;
					m_CurrentMainThemeLoops=0;
					PlayMusicWithFade(MusicID.MainThemeFlutes, true, true);
					break;
			case MusicID.MainThemeFlutes:
					m_CurrentTrackLoops++;
					if(m_CurrentTrackLoops < m_MaxLoopsForFlutes) return;
					m_CurrentTrackLoops=0;
					PlayMusicWithFade(MusicID.MainTheme, true, true);
					break;
			case MusicID.None:
					return;
			default:
				m_CurrentTrackLoops=0;
				break;
		}

		if(!m_UsingFade) return;
		if(m_MusicSources[(int)m_MusicAux].isPlaying) return;

		PlayMusic(m_MusicAux);

	}

	private bool IgnoreLoopCheck(){
		if (!m_ignoreLoopCheck){
			m_ignoreLoopCheck = true;
			m_LoopIgnoreETA = 0f;
			return false;
		}
		return true;
	}

	private bool IgnoreMusicCases(){
		return m_CurState == MusicID.IntroMainTheme || m_CurState == MusicID.IntroMainThemeFlutes;
	}

	/// <summary>
	/// If the Delay flag is on, will manage the time before playing the next music
	/// </summary>
	private void ManageDelay(){
		if (!m_WaitingForDelay) return;

		m_DelayETA += Time.deltaTime;
		if (m_DelayETA < m_TimeDelay) return;

		m_DelayETA = 0f;
		m_WaitingForDelay = false;
	
		if (m_UseFadeOnDelay) {
			// When this runs, the current track is an intro, which would make the Activity theme
			// refuse to play. The override lets the delayed switch go through.
			bool overrideActivity = m_MusicToPlayAfterDelay == MusicID.MainThemeActivity;
			PlayMusicWithFade (m_MusicToPlayAfterDelay, false, false, overrideActivity);
		}
		else {
			PlayMusic (m_MusicToPlayAfterDelay);
		}
	}

	/* We handle this stuff in update to not to have to deal with coroutine manesgement
	 * then in the moment that the fade completes, we stop the music that was fading out and
	 * if that class variabe m_MusicAux is not NONE.*/
	private void DoFades()
	{
		if (!m_UsingFade) return;

		m_CurFadeTime +=Time.deltaTime;
		if(m_UsingFadeIn || m_UsingFadeOut){
			// Fade level grows linearly from 0 to the max volume over the fade duration. With a
			// duration of 1s and a max of 0.8, at 0.5s the incoming track is at 0.4 and the
			// outgoing track is at 0.8 - 0.4 = 0.4.
			m_FadeVolume = m_CurFadeTime / m_FadeDuration * m_MusicMaxVolume;
		}

		//This check whether the game is muted or not, in order to fade a track in/out and was muted previously
		// do not unmute it
		if (m_UnmutedMusic){
			if (m_UsingFadeIn && m_CurState != MusicID.None) m_MusicSources[(int)m_CurState].volume = m_FadeVolume;
			if (m_UsingFadeOut && m_MusicAux != MusicID.None) m_MusicSources[(int)m_MusicAux].volume = m_MusicMaxVolume - m_FadeVolume;
		}else{
			if (m_UsingFadeIn && m_CurState != MusicID.None) m_MusicSources[(int)m_CurState].volume = 0f;
			if (m_UsingFadeOut && m_MusicAux != MusicID.None) m_MusicSources[(int)m_MusicAux].volume = 0f;
		}

		if(m_CurFadeTime < m_FadeDuration) return;

		// The last frame usually pushes the elapsed time past the duration, so volumes are set to
		// their exact end values here. For example, 1.02s on a 1s fade would otherwise give 0.816
		// with a max of 0.8.
		m_MusicSources[(int)m_CurState].volume = m_UnmutedMusic ? m_MusicMaxVolume : 0f;
		if (m_MusicAux != MusicID.None)
		{
			m_MusicSources[(int)m_MusicAux].volume = 0f;
			m_MusicSources[(int)m_MusicAux].Stop();
		}

		m_UsingFade = false;
	}

	public void PlayMusicWithFade(MusicID _ToFadeIn, bool _UseFadeIn=false, bool _UseFadeOut=false, bool _OverrideActivity=false){
		if (!SolveFadeConflict(_ToFadeIn)) return;
		m_UsingFade = true;
		// Only the current track and the incoming track survive. Any other source that is still
		// sounding is cut immediately.
		StopAllMusicExceptFor((int)m_CurState, (int)_ToFadeIn);

		switch (_ToFadeIn){
			case MusicID.IntroMainThemeFlutes:
				CancelDelay();
				m_CurrentTrackLoops = 0;
				m_CurrentMainThemeLoops = 0;
				if (_OverrideActivity)  {
					// After 2s the intro fades into either Activity or the flutes, depending on
					// the override.
					SetupPlayDelay (MusicID.MainThemeActivity, 2f, true);
				}
				else {
					SetupPlayDelay (MusicID.MainThemeFlutes, 2f, true);
				}
				break;

			case MusicID.MainThemeActivity:
				// Activity is refused while Fiesta, Mucha Suerte or an intro is current, unless
				// the caller overrides it.
				if (!_OverrideActivity && CheckIfCannotMainActivity(m_CurState)) return;
				m_CurrentTrackLoops = 0;
				CancelDelay ();
				break;
			case MusicID.MainThemeFlutes:
				if (!_OverrideActivity)
				{
					if (m_CurState == MusicID.MuchaSuerteIntro || m_CurState == MusicID.MuchaSuerte) return;
				}
				m_CurrentTrackLoops = 0;
				m_CurrentMainThemeLoops = 0;
				break;
		}

		m_MusicAux = m_CurState;
		m_CurState = _ToFadeIn;

		m_UsingFadeIn = _UseFadeIn;
		m_UsingFadeOut = _UseFadeOut;

		m_CurFadeTime = 0f;

		// The new track starts at 0 if it is muted or fading in, and otherwise at the max volume.
		m_MusicSources[(int)m_CurState].volume = m_UnmutedMusic ? _UseFadeIn ? 0.0f : m_MusicMaxVolume : 0f;
		m_MusicSources[(int)m_CurState].Play();

		// These music share time samples, for better transition
		// For this to work, the only change befeore this line has to be m_CurState = _ToFadeIn
		if (CheckIfTimeSamplesShared(m_CurState, m_MusicAux)){
			m_MusicSources[(int)m_CurState].timeSamples = m_MusicSources[(int)m_MusicAux].timeSamples;
		}

		// The outgoing track is restored to full volume (0 if muted), so a fade-out always starts
		// from the max.
		m_MusicSources[(int)m_MusicAux].volume = m_UnmutedMusic ? m_MusicMaxVolume : 0f;
	}

	//PlayMusicWithFade does the same thing as the first lines in this
	private bool SolveFadeConflict(MusicID _clipToPlay){
		if (_clipToPlay == m_CurState){
			// Both values are equal here, so this only lets FiestaTheme restart itself. Any other
			// track already playing is ignored.
			if (_clipToPlay != MusicID.FiestaTheme || m_CurState != MusicID.FiestaTheme) return false;
		}

		// A previous fade's outgoing track is stopped at once, so no more than two music sources
		// overlap.
		if (m_MusicAux != MusicID.None)
		{
			m_MusicSources[(int)m_MusicAux].volume = 0f;
			m_MusicSources[(int)m_MusicAux].Stop();
		}
		return true;
	}

	private bool CheckIfCannotMainActivity(MusicID _current){
		return _current == MusicID.FiestaTheme || _current == MusicID.MuchaSuerte || _current == MusicID.IntroMainTheme || _current == MusicID.MuchaSuerteIntro || _current == MusicID.IntroMainThemeFlutes;

	}

	private bool CheckIfTimeSamplesShared(MusicID _fadingIn, MusicID _Other){
		return _Other != MusicID.IntroMainThemeFlutes && _Other != MusicID.IntroMainTheme && (
			_fadingIn == MusicID.MainTheme ||
			_fadingIn == MusicID.MainThemeIdle ||
			_fadingIn == MusicID.MainThemeFlutes ||
			_fadingIn == MusicID.MainThemeActivity);
	}

	public void PlayMusic(MusicID _toPlay){
		CancelDelay();
		StopAllMusic ();
		m_CurState = _toPlay;

		// Fiesta arriving during a fade cancels that fade, so DoFades no longer changes its volume
		// after StopAllMusic.
		if (_toPlay == MusicID.FiestaTheme && m_UsingFade) {
			m_UsingFade = false;
			m_MusicAux = MusicID.None;
			m_MusicSources [(int)_toPlay].volume = m_UnmutedMusic ? m_MusicMaxVolume : 0f;
			m_MusicSources [(int)_toPlay].Play ();
		} else {
			PlaySelected ((int)_toPlay);
		}

		// When a inro loop is on, we add the main looping track to be played when the delay ETA has comleted
		switch (_toPlay)
		{
			case MusicID.IntroMainTheme:
				SetupPlayDelay(MusicID.MainThemeIdle, 2f, true);
				break;
			case MusicID.IntroMainThemeFlutes:
				SetupPlayDelay(MusicID.MainThemeFlutes, 2f, true);
				break;
			case MusicID.MuchaSuerteIntro:
				SetupPlayDelay(MusicID.MuchaSuerte, 2f, true);
				break;
			case MusicID.PerkSpaceIntro:
				// The delay equals the intro's length minus the completion offset, so PerkSpace
				// takes over just as the intro ends.
				SetupPlayDelay(MusicID.PerkSpace, m_MusicSources[(int)_toPlay].clip.length - m_MusicCompletionOffset, true);
				break;
		}
	}

	private void PlaySelected(int _i)
	{
		// During a fade, DoFades owns the volume.
		if (!m_UsingFade)
		{
			m_MusicSources[_i].volume = m_UnmutedMusic ? m_MusicMaxVolume : 0f;
		}
		m_MusicSources[_i].Play();
	}

	private void SetupPlayDelay(MusicID _ToPlay, float _delay, bool _useFade = false){
		m_MusicToPlayAfterDelay = _ToPlay;
		m_TimeDelay = _delay;
		m_UseFadeOnDelay = _useFade;
		m_DelayETA = 0f;
		m_WaitingForDelay = true;
	}

	private void CancelDelay(){
		m_TimeDelay = 0f;
		m_DelayETA = 0f;
		m_WaitingForDelay = false;
	}

	/// <summary>
	/// Called via the combined button UI
	/// </summary>
	public void MusicButtonPressed(){
		if(m_UnmutedMusic)
			MuteAllMusic();
		else
			UnmuteMusic();

		// The flag is stored as 1 for unmuted and 0 for muted.
		SaveDataManager.Instance.SaveUnmutedMusic(m_UnmutedMusic ? 1 : 0);
	}

	/// <summary>
	/// Stops all the music.
	/// </summary>
	public void StopAllMusic()
	{
		// 12 is the number of MusicID values before None. m_MusicSources needs at least that many
		// entries, in enum order.
		for (int i = 0; i < 12; ++i)
		{
			m_MusicSources[i].volume = 0f;
			m_MusicSources[i].Stop();
		}
	}

	public void StopAllMusicExceptFor(int _Music1, int _Music2){
		for (int i = 0; i < 12; ++i)
		{
			if(i == _Music1 || i == _Music2) continue;
			m_MusicSources[i].volume = 0f;
			m_MusicSources[i].Stop();
		}
	}

	/// <summary>
	/// Sets the music volume to 0 and sets the m_UnmutedMusic flag to false
	/// </summary>
	public void MuteAllMusic(){
		for (int i = 0; i < 12; ++i)
		{
			m_MusicSources[i].volume = 0.0f;
		}
		m_UnmutedMusic = false;
	}

	/// <summary>
	/// Sets the volume of the current music to its Max volume and sets the m_UnmutedMusic to true
	/// so that transition between music doesn't have to mess with the mute tricks.
	/// </summary>
	public void UnmuteMusic(){
		// During a fade, DoFades sets the volume from the mute flag on its next frame.
		if (!m_UsingFade)
		{
			m_MusicSources[(int)m_CurState].volume = m_MusicMaxVolume;
		}

		m_UnmutedMusic = true;
	}
		
	#endregion

	#region -- Audio Control --

	/// <summary>
	/// Play a random sfx from the group sent as param
	/// </summary>
	/// <param name="group"></param>
	public void PlaySFXFromGroup(SFXGroups group){
		TryPlaySfx (Random.Range (0, m_SFXClips [(int)group].m_SFX.Length), (int)group);
	}

	public void PlaySFXSpecific(SFXID idx){
		// get the curresponding group of m_SFXClip @index
		// get the local index based on the group's first index
		int group = GetSFXGroupID((int)idx);
		int local_idx = (int)idx - GetMinIdxFromGroup(group);
		TryPlaySfx(local_idx, group);
	}

	public void LoopSFXFromGroup(SFXGroups group) {
		if(m_UsingSFXLoop) return;
		m_UsingSFXLoop = TryPlaySfx (Random.Range (0, m_SFXClips [(int)group].m_SFX.Length), (int)group, true);
	}

	public void LoopSFXSpecific(SFXID idx){
		if(m_UsingSFXLoop) return;

		int group = GetSFXGroupID((int)idx);
		int local_idx = (int)idx - GetMinIdxFromGroup(group);
		m_UsingSFXLoop = TryPlaySfx(local_idx, group, true);
	}

	public void StopSFXLoop() {
		if(!m_UsingSFXLoop) return;

		if (m_SFXSources [m_SFXLoopIdx].isPlaying) {
			m_SFXSources [m_SFXLoopIdx].Stop ();
		}	
		m_UsingSFXLoop = false;
	}

	// The object calling this func in update will produce a fadeout to 50% volume
	public void StoppableSFXFromGroup(SFXGroups group){
		m_SFXStoppableFadeOutETA = 0f;

		// Calling this again while the sound is playing restores full volume and restarts the fade
		// on the same source. A caller that calls it every frame keeps the sound alive.
		if (m_UsingSFXStoppable){
			m_SFXSources[m_SFXStoppableIdx].volume = m_UnmutedSounds ? m_SFXMaxVolume : 0f;
			m_SFXStoppableFadeOutETA = 0f;
			return;
		}

		m_UsingSFXStoppable = TryPlaySfx(Random.Range (0, m_SFXClips [(int)group].m_SFX.Length), (int)group, false, true);
	}

	public void  StoppableSFXSpecific(SFXID idx){
		m_SFXStoppableFadeOutETA = 0f;

		if (m_UsingSFXStoppable){
			m_SFXSources[m_SFXStoppableIdx].volume = m_UnmutedSounds ? m_SFXMaxVolume : 0f;
			m_SFXStoppableFadeOutETA = 0f;
			return;
		}

		int group = GetSFXGroupID ((int)idx);
		int local_idx = (int)idx - GetMinIdxFromGroup (group);
		m_UsingSFXStoppable = TryPlaySfx (local_idx, group, false, true);
	}

	public void StopSFXStoppable() {
		if(!m_UsingSFXStoppable) return;

		if (m_SFXSources [m_SFXStoppableIdx].isPlaying) {
			m_SFXSources [m_SFXStoppableIdx].Stop ();
		}	
		m_UsingSFXStoppable = false;
	}

	public void SFXStoppableFadeout(){
		if (!m_UsingSFXStoppable) return;

		// At 7.5 times real time with a 0.5s target, the sound reaches silence in about 0.067s,
		// roughly 4 frames at 60 fps.
		m_SFXStoppableFadeOutETA += Time.deltaTime * 7.5f;
		m_SFXStoppableFadeOutETA = m_SFXStoppableFadeOutETA > m_SFXStoppableFadeOutTime ? m_SFXStoppableFadeOutTime : m_SFXStoppableFadeOutETA;
		m_SFXSources[m_SFXStoppableIdx].volume = m_UnmutedSounds ? (1f - (m_SFXStoppableFadeOutETA / m_SFXStoppableFadeOutTime)) * m_SFXMaxVolume : 0f;

		if(m_SFXStoppableFadeOutETA < m_SFXStoppableFadeOutTime) return;

		if (m_SFXSources [m_SFXStoppableIdx].isPlaying) {
			m_SFXSources [m_SFXStoppableIdx].Stop ();
		}	

		m_UsingSFXStoppable = false;
	}

	/// <summary>
	///  sum the lenth of each array and return the group given the index of the clip global list.
	///  Used when an enum clip is sent across the game without knowing anytging about SFX GROUPS
	///  
	/// each group has a last element that represent the first idx of the next group, that is why the <
	///  the result is a number between 0 and 4 identifing the track enum the clip belongs to
	/// </summary>
	private int GetSFXGroupID(int idx){
		int min = 0, max = 0;
		for (int i = 0; i < m_SFXClips.Length; i++){
				// Each group takes the next run of global indices. With group sizes 3 and 5, index
				// 4 falls in group 1, and its local index is 4 - 3 = 1. An index beyond every
				// group gives group 0.
				max = (min + m_SFXClips [i].m_SFX.Length);
				if (idx >= min && idx < max){
					return i;
				}
				min = max;
		}
		return 0;
	}

	/// <summary>
	/// Return the min clip index belonging to the group sent as @param
	/// </summary>
	private int GetMinIdxFromGroup(int group){
			int min = 0, max = 0;
			for (int i = 0; i < m_SFXClips.Length; i++){
				max = (min + m_SFXClips[i].m_SFX.Length);
				if (group == i){
					return min;
				}
				min = max;
			}
			return 0;
	}

	// local idx represents the index for the clip being played, global id is the SFX group from which the clip is taken
	private bool TryPlaySfx(int idx, int group, bool _loop=false, bool _stoppable=false)
	{
		// The first idle source is taken. If every source is busy, nothing plays and false is
		// returned, so the loop and stoppable flags stay false.
		for (int i = 0; i < m_SFXSources.Length; ++i)
		{

			if (!m_SFXSources[i].isPlaying)
			{
				m_SFXSources[i].clip = m_SFXClips[group].m_SFX[idx];
				m_SFXSources[i].volume = m_UnmutedSounds ? m_SFXMaxVolume : 0f;
				// A stoppable sound keeps repeating until it is faded out or stopped.
				m_SFXSources[i].loop = (_loop || _stoppable);	//stoppable audio is a special case of looping, where a index is stored to use for looping loop

				if (_loop) m_SFXLoopIdx = i;
				if (_stoppable) m_SFXStoppableIdx = i;

				m_SFXSources[i].Play();
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Called via the combined button UI
	/// </summary>
	public void SFXButtonPressed()
	{
		if(m_UnmutedSounds)
			MuteAllSounds();
		else
			UnmuteSounds();

		SaveDataManager.Instance.SaveUnmutedSounds(m_UnmutedSounds ? 1 : 0);
	}

	public void MuteAllSounds(){
		for (int i = 0; i < m_SFXSources.Length; ++i){
			m_SFXSources[i].volume = 0.0f;
		}
		m_UnmutedSounds = false;
	}

	public void UnmuteSounds(){
		for (int i = 0; i < m_SFXSources.Length; ++i){
			// This also brings a stoppable sound that is mid-fade back to the max.
			m_SFXSources[i].volume = m_SFXMaxVolume;
		}
		m_UnmutedSounds = true;
	}

	public void TemporaryMuteAll(bool _mute)
	{
		if (_mute){
			// The listener volume scales every source and leaves the saved mute flags and
			// per-source volumes unchanged.
			AudioListener.volume = 0.0f;
		}else{
			AudioListener.volume = 1f;
		}
	}



	#endregion

}
