using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AchievementAlertManager:MonoBehaviour{
	private enum AchAnims{IDLE = 0, ENTER, OUT};

	// --------------------------
	
	private static AchievementAlertManager _instance;
	private List<string> m_AchievementsList;

	// --------------------------

	[Header("Animated Holder")]
	public AnimationClip m_AchEnter;
	public AnimationClip m_AchOut;
	public Image m_AnimatedHolderImg;
	public Animator m_AnimatedHolderAnim;
	private string[] m_AchAnimNames = {"ACH_Idle", "ACH_Enter", "ACH_Out"};

	[Header("Static Holder")]
	public Image m_StaticHolderImg;
	public Image m_StaticHolderBtn;
	public TextMeshProUGUI m_AchievementUnlockedTxt;
	public TextMeshProUGUI m_AchievementNameTxt;
	public Image m_StarMedalRight;
	public Image m_StarMedalLeft;

	// --------------------------

	private bool m_ShowingHolder = false;

	public float m_AchievementDisplayDuration;
	public float m_TimeBetweenAchievements;
	private float m_ETA = 0f;

	private bool m_ShowingInfo = false;

	// --------------------------

	public static AchievementAlertManager Instance{
		get {return _instance;}
	}

	private void Awake(){
		_instance=this;
	}

	void Start () {
		m_AchievementsList = new List<string>();

		HideAll();
		m_AchievementsList.Clear();
	}

	/// <summary>
	/// Timer for the achievements
	/// </summary>
	void Update () {
		// Timer for unlocked popup
		if (!m_ShowingInfo) return;
		
		m_ETA += Time.deltaTime;

		if (m_ETA >= m_AchievementDisplayDuration){
			CloseAchievement();
			m_ETA = 0f;
		}
	}

	private void HideAll(){
		m_AnimatedHolderImg.enabled=false;
		m_AnimatedHolderAnim.enabled=false;
		ShowHideStaticPopup(false);
	}

	/// <summary>
	/// Subscribe a new achievement.
	/// This will keep track of the ones unlocked, so if more than a single achievement is unlocked at the same time, they will not be overlapped.
	/// If the holder is not showing yet, it will trigger the unlocking of the achievement.
	/// </summary>
	public void SubscribeAchievement(string _achName)
	{
		bool initNow=m_AchievementsList.Count<1;		// avoid race conditions with the start coroutine of initializing the holder
		m_AchievementsList.Add(_achName);
		if (initNow&&!m_ShowingHolder)
		{
			Debug.Log("INIT ACHV 1");
			InitializeHolder();
		}
	}


	public void OnTouchAchievement(){
		// OnClick
		if(!m_ShowingHolder) return;

		CloseAchievement();
	}

	/// <summary>
	/// Closes the achievement.
	/// </summary>
	private void CloseAchievement()
	{
		StartCoroutine(OnAchievementExit());
	}

	/// <summary>
	/// Initializes the holder.
	/// </summary>
	private void InitializeHolder(){
		m_ShowingHolder = true;
		m_ETA = 0f;
		DoAnimatedPopup(AchAnims.ENTER);
		StartCoroutine(OnAchievementEnter());
	}

	/// <summary>
	/// When animated popup finishes it's animation, the static popup will show up
	/// </summary>
	private IEnumerator OnAchievementEnter(){
		AudioManager.Instance.PlaySFXSpecific(TacoBase.SFXID.AchievementBanner0);
		yield return new WaitForSeconds(m_AchEnter.length);
		HideAnimatedPopup();
		ShowHideStaticPopup(true);
		UpdateAchievmentQueue();
	}

	private void HideAnimatedPopup(){
		m_AnimatedHolderAnim.Play(m_AchAnimNames[(int)AchAnims.IDLE]);
		m_AnimatedHolderAnim.enabled=false;
		m_AnimatedHolderImg.enabled=false;
	}

	private void DoAnimatedPopup(AchAnims _id){
		m_AnimatedHolderImg.enabled=true;
		m_AnimatedHolderAnim.enabled=true;
		m_AnimatedHolderAnim.Play(m_AchAnimNames[(int)_id]);
	}

	private void ShowHideStaticPopup(bool _showing){
		m_StaticHolderImg.enabled=_showing;
		m_StaticHolderBtn.enabled=_showing;
		m_AchievementNameTxt.enabled=_showing;
		m_AchievementUnlockedTxt.enabled=_showing;
		m_StarMedalLeft.enabled=_showing;
		m_StarMedalRight.enabled=_showing;

		m_ShowingInfo=_showing;
	}

	private void UpdateAchievmentQueue(){
		// get the first of the list and remove it
		if (m_AchievementsList.Count>0)
		{
			m_AchievementNameTxt.text = m_AchievementsList[0];
			m_AchievementsList.RemoveAt(0);
		}
		else
		{
			Debug.Log("Try to delete an achievement from the queue, but the queue is empty!");
		}
	}

	private IEnumerator OnAchievementExit(){
		ShowHideStaticPopup(false);
		DoAnimatedPopup(AchAnims.OUT);
		yield return new WaitForSeconds(m_AchOut.length);
		HideAnimatedPopup();		

		// deciding whether to continue showing achievements or close the holder
		if (m_AchievementsList.Count>0){
			yield return new WaitForSeconds(m_TimeBetweenAchievements);
			Debug.Log("INIT ACHV 2");
			InitializeHolder();
		}else{
			m_ShowingHolder=false;
		}
	}
}
