/*
 * Runs the reset cinematic and the perk space entry. StartReset turns the current run into cosmic
 * seeds, zeroes tacos and saves, then calls LoadReset, which blocks the main UI and starts scene
 * one, where the player taps a jade stone through several crack stages until it breaks. The public
 * Scene01 and End methods, which ResetObjectsToAnimManager forwards to, then move through
 * lightning, beam, scenes two and three, and EndOfResetScene, which opens perks. m_CurScene
 * selects which m_Scenes entry the Play helpers address, so it must be advanced before a new
 * scene's animations are played.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetAnimManager : TacoBase
{
    #region Singleton

    static ResetAnimManager _instance;

    public static ResetAnimManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    #endregion

    [System.Serializable]
    public class AnimatorArray
    {
        /// <summary>
        /// Animators of one scene; an animator's index is also the prefix of its state names, so
        /// the animator at index 2 plays states such as "2_Idle".
        /// </summary>
        public Animator[] m_Animator;
    }
    /// <summary>
    /// Index into m_Scenes used by PlayAnimation, PlayFromRange and PlayAllExcept; LoadReset sets
    /// 0, StopScene01 sets 1 and StopScene02 sets 2.
    /// </summary>
    uint m_CurScene;
    public AnimatorArray[] m_Scenes;
    public GraphicRaycaster[] m_Raycasters;
    public GameObject m_Scene1GO;
    public Canvas m_Obstruction;
    public Canvas m_PurpleAreaCanvas;
    public Camera m_ResetCamera;

    /// <summary>
    /// Phase of scene one: 0 while the intro plays, 1 while the stone accepts taps, 2 after it
    /// breaks; touch handling and the tutorial hand only act in phase 1.
    /// </summary>
    uint m_Scene01Act;

    /// <summary>
    /// Sprites come in pairs per crack stage: index 2*stage is the resting sprite and 2*stage+1 the
    /// pressed one, so the stone has Length/2 stages; 10 sprites give 5 stages.
    /// </summary>
    public Sprite[] m_JadeStones;
    public SpriteRenderer m_JadeImage;

    /// <summary>
    /// m_JadeState is the current crack stage; m_JadeClicks counts touches since the last stage
    /// change.
    /// </summary>
    uint m_JadeState, m_JadeClicks;
    public int m_NeededJadeClicks = 5;
    public ParticleSystem m_JadeTouchParticles, m_JadeBusrtParticles, m_LidParticle;
    public ResetTutoHand m_TutoHand;
    /// <summary>
    /// Seconds since the last tap, and how long the stone may sit untouched before the tutorial
    /// hand appears.
    /// </summary>
    float m_HandETA = 0.0f, m_HandTime = 1.0f;
    bool m_ShowingHand;

    public SpriteRenderer m_GlowHolder, m_TortillaGlow;
    public ParticleSystem m_JadeBreak;

    public ParticleSystem m_GainEnergy;
    public ParticleSystem[] m_EnergyTrails;
    public SpriteRenderer[] m_LightningBolts;
    public Animator[] m_LightningAnimators;
    public LightningToAnimManager[] m_LightningManagers;
    public ParticleRotator[] m_Rotators;
    public ParticleSystem m_GlowBehind;

    public GameObject m_Scene2GO;
    public ParticleSystem m_GlowBehindSmall;
    public ParticleSystem m_BeamParticles;

    public GameObject m_Scene3GO;

    public int m_CurAstronautAnimation;
    /// <summary>
    /// Astronaut variants that also have a matching "_Comet" state on animator 6; every other
    /// variant leaves that animator idle.
    /// </summary>
    int[] m_AstronautsWithExtraAnimation = new int[]{ 0, 2, 3, 5, 6, 7, 8, 9, 12 };
    int m_TotalAstronautAnimations = 13;

    bool m_OnResetZone;
    public bool OnResetZone { get { return m_OnResetZone; } }

    public void Initialize()
    {
        StopAll();
    }


    public void StartReset()
    {
        Debug.Log("MULTIPLIER: " + PerkManager.Instance.GetCosmicSeedMultiplier);
        
        // Seeds earned are calculated planet seeds times the perk multiplier, doubled by the
        // talisman; 100 seeds at a 1.5 multiplier give 150, or 300 with the talisman.
        double _seedsGenerated = GameData.Instance.m_PlanetSeedCalculated * PerkManager.Instance.GetCosmicSeedMultiplier;
        if (GameData.Instance.TalismanPlanetSeedActive)
            _seedsGenerated *= 2.0d;

        GameData.Instance.m_CosmicSeedAmount += _seedsGenerated;

        // Achievement - "No Ingredients" - Reset without using ingredients
        if(GameData.Instance.m_IngrUsedThisReset < 1)
            AchievementManager.Instance.TryUnlockAchievement(AchievementType.NO_INGREDIENTS);

        // m_CosmicSeedAmount is the spendable balance, while this lifetime total feeds the
        // total-seeds achievement below.
        GameData.Instance.m_CosmicSeedsGenerated += _seedsGenerated;
        SaveDataManager.Instance.SaveCosmicSeedsAmount(GameData.Instance.m_CosmicSeedAmount);
        GameData.Instance.m_TacosAmount = 0.0d;
        SaveDataManager.Instance.SaveTacosAmount(GameData.Instance.m_TacosAmount);
        // Reset status 1 is saved together with the new seed and taco amounts, before the
        // cinematic begins; EndOfResetScene later saves 2.
        SaveDataManager.Instance.SaveResetStatus(1);

        TutorialManager.Instance.m_TUTOGameReset.IncidentCheck(TUTOBase.Incident.RitualDone);

        // Achievement - "Lift-off" - Make ::01 planet seeds at once
        if(AchievementManager.Instance.TryUnlockAchievement(AchievementType.MAKE_SEEDS_AT_ONCE, _seedsGenerated))
        {
            // Games Save method.
            GameSaveManager.Instance.TryUnlockAchievement(GSAchvType.WE_HAVE_LIFT_OFF);
        }

        // Achievement - "You didn't do this!" - Make ::04 planet seeds in total
        AchievementManager.Instance.TryUnlockAchievement(AchievementType.MAKE_TOTAL_SEEDS, GameData.Instance.m_CosmicSeedsGenerated);

        LoadReset();
    }

    public void LoadReset()
    {
        m_OnResetZone = true;
        AudioManager.Instance.PlayMusic(AudioManager.MusicID.ResetTheme);
        AudioManager.Instance.PlaySFXSpecific(SFXID.ResetIntro0);
        // Cycles the astronaut variant by reset count: 15 resets give 15 % 13 = 2.
        m_CurAstronautAnimation = GameData.Instance.m_GameResets % m_TotalAstronautAnimations;
        // Disabling the game's raycasters keeps touches during the cinematic from reaching the
        // main UI.
        for (int i = 0; i < m_Raycasters.Length; ++i)
        {
            m_Raycasters[i].enabled = false;
        }
        m_PurpleAreaCanvas.enabled = false;
        m_Scene1GO.SetActive(true);
        m_Obstruction.enabled = true;
        m_ResetCamera.enabled = true;
        // The scene index must be 0 before the PlayFromRange calls so they address scene one:
        // animators 3 to 7 idle and 0 to 2 play the intro.
        m_CurScene = 0;
        m_Scene01Act = 0;
        PlayFromRange("_Idle", 3, 7);
        PlayFromRange("_Intro", 0, 2);
        m_JadeImage.enabled = true;

        m_GlowHolder.enabled = false;
        m_TortillaGlow.enabled = false;

        for (int i = 0; i < m_LightningBolts.Length; ++i)
        {
            m_LightningBolts[i].enabled = false;
        }

        for (int i = 0; i < m_LightningBolts.Length; ++i)
            m_LightningAnimators[i].enabled = false;
    }

    public void PlayLidParticle()
    {
        m_LidParticle.Play();
    }
    void PlayScene02()
    {
        m_Scene2GO.SetActive(true);
        PlayAnimation("_Loop");
        m_GlowBehindSmall.Play(true);
        m_BeamParticles.Play(true);
    }

    /// <summary>
    /// Returns every scene's animators to their idle state, re-enabling any that were disabled,
    /// stops the lightning and energy effects and hides all three scene objects.
    /// </summary>
    public void StopAll()
    {
        for (int i = 0; i < m_Scenes.Length; i++)
            for (int j = 0; j < m_Scenes[i].m_Animator.Length; j++)
            {
                m_Scenes[i].m_Animator[j].enabled = true;
                m_Scenes[i].m_Animator[j].Play(j + "_Idle");
            }
        for (int i = 0; i < m_LightningBolts.Length; ++i)
        {
            m_LightningBolts[i].enabled = false;
            m_LightningAnimators[i].enabled = false;
        }
        for (int i = 0; i < m_EnergyTrails.Length; ++i)
            m_EnergyTrails[i].enableEmission = false;

        for (int i = 0; i < m_Rotators.Length; ++i)
            m_Rotators[i].enabled = false;

        m_GainEnergy.Stop(true);
        m_GlowBehind.Stop(true);

        m_Scene1GO.SetActive(false);
        m_Scene2GO.SetActive(false);
        m_Scene3GO.SetActive(false);
    }

    /// <summary>
    /// Does what StopAll does for scene one only, then moves m_CurScene to 1 so the following Play
    /// calls address scene two.
    /// </summary>
    public void StopScene01()
    {
        for (int j = 0; j < m_Scenes[0].m_Animator.Length; j++)
        {
            m_Scenes[0].m_Animator[j].enabled = true;
            m_Scenes[0].m_Animator[j].Play(j + "_Idle");
        }
        for (int i = 0; i < m_LightningBolts.Length; ++i)
        {
            m_LightningBolts[i].enabled = false;
            m_LightningAnimators[i].enabled = false;
        }
        for (int i = 0; i < m_EnergyTrails.Length; ++i)
            m_EnergyTrails[i].enableEmission = false;

        for (int i = 0; i < m_Rotators.Length; ++i)
            m_Rotators[i].enabled = false;

        m_GainEnergy.Stop(true);
        m_GlowBehind.Stop(true);

        m_Scene1GO.SetActive(false);

        m_CurScene = 1;
    }

    void Update()
    {
        // Only the first touch is read: its start counts as a tap on the stone and its end as a
        // release.
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
                JadeClicked();
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
                JadeLetGo();
        }

        UpdateHandTime();
    }

    /// <summary>
    /// Shows the hand once after m_HandTime seconds of the tapping phase without a tap;
    /// m_ShowingHand keeps it from retriggering until ResetHandTime clears it.
    /// </summary>
    void UpdateHandTime()
    {
        if (m_Scene01Act != 1 || m_ShowingHand)
            return;
        m_HandETA += Time.deltaTime;
        if (m_HandETA < m_HandTime)
            return;
        m_ShowingHand = true;
        m_TutoHand.ShowHand();
    }
    public void ResetHandTime()
    {
        m_ShowingHand = false;
        m_HandETA = 0.0f;
        m_TutoHand.PlayIdle();
    }

    /// <summary>
    /// With _specific false the state plays on every animator of the current scene; with true only
    /// on _specificID, which defaults to animator 0.
    /// </summary>
    void PlayAnimation(string _anim, bool _specific = false, int _specificID = 0)
    {
        if (!_specific)
            for (int i = 0; i < m_Scenes[m_CurScene].m_Animator.Length; i++)
                m_Scenes[m_CurScene].m_Animator[i].Play(i + _anim);
        else
            m_Scenes[m_CurScene].m_Animator[_specificID].Play(_specificID + _anim);
    }

    /// <summary>
    /// Both bounds are inclusive, so ("_Idle", 3, 7) plays "3_Idle" through "7_Idle".
    /// </summary>
    void PlayFromRange(string _anim, int _from, int _to)
    {
        for (int i = _from; i <= _to; ++i)
            m_Scenes[m_CurScene].m_Animator[i].Play(i + _anim);
    }

    void PlayAllExcept(string _anim, int _exc)
    {
        for (int i = 0; i < m_Scenes[m_CurScene].m_Animator.Length; i++)
            if (i != _exc)
                m_Scenes[m_CurScene].m_Animator[i].Play(i + _anim);
    }

    /// <summary>
    /// Opens the tapping phase: animator 0 goes to tapping, animator 2 is frozen, stage and click
    /// count are cleared and the level-one sound loop starts.
    /// </summary>
    public void Scene01IntroFinished()
    {
        m_Scene01Act = 1;
        PlayAnimation("_Tapping", true);
        m_Scenes[m_CurScene].m_Animator[2].enabled = false;
        AudioManager.Instance.LoopSFXSpecific(SFXID.ResetLevel1);
        m_JadeState = 0;
        m_JadeClicks = 0;
        m_TutoHand.EnableAnimator(true);
        ResetHandTime();
    }
    public void Scene01BackToTapping()
    {
        PlayAnimation("_Tapping", true);
    }

    public void Scene01BeginLightning()
    {
        m_TutoHand.PlayIdle();
        m_TutoHand.EnableAnimator(false);
        // The integer Random.Range excludes its maximum, giving 0 to 3; each bolt gets (_rand + i)
        // % 4, so _rand 3 hands bolts the variants 3, 0, 1, 2.
        int _rand = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < m_LightningBolts.Length; ++i)
        {
            m_LightningBolts[i].enabled = true;
            m_LightningAnimators[i].enabled = true;
            m_LightningAnimators[i].Play("LightningIdle");
            m_LightningManagers[i].BeginLightning((_rand + i) % 4);
        }

        for (int i = 0; i < m_Rotators.Length; ++i)
            m_Rotators[i].enabled = true;

        m_GainEnergy.Play(true);


        for (int i = 0; i < m_EnergyTrails.Length; ++i)
            m_EnergyTrails[i].enableEmission = true;


    }

    /// <summary>
    /// Reached through LightningToAnimManager.AnimFinished on the bolt marked as communicator;
    /// animator 0 and animators 4 to 7 then play the beam.
    /// </summary>
    public void Scene01EndLightning()
    {
        for (int i = 0; i < m_Rotators.Length; ++i)
            m_Rotators[i].enabled = false;
        for (int i = 0; i < m_EnergyTrails.Length; ++i)
            m_EnergyTrails[i].enableEmission = false;

        m_GainEnergy.Stop(true);
        m_GlowBehind.Play(true);
        PlayAnimation("_Beam", true);
        PlayFromRange("_Beam", 4, 7);
    }

    public void Scene01BeginPerkIntro()
    {
        AudioManager.Instance.PlayMusic(AudioManager.MusicID.PerkSpaceIntro);
    }

    /// <summary>
    /// StopScene01 must run first, since it moves m_CurScene to 1 and PlayScene02 would otherwise
    /// play on scene one's animators.
    /// </summary>
    public void EndOfScene01()
    {
        StopScene01();
        PlayScene02();
    }

    /// <summary>
    /// Counts a touch and shows the pressed sprite of the current stage; the stage itself only
    /// advances on release.
    /// </summary>
    public void JadeClicked()
    {
        if (m_Scene01Act != 1)
            return;
        ResetHandTime();
        m_JadeClicks++;
        m_JadeImage.sprite = m_JadeStones[(m_JadeState * 2) + 1];
        m_JadeTouchParticles.Play(true);
        AudioManager.Instance.PlaySFXSpecific(SFXID.ResetTap0);
                        
        


    }
    public void JadeLetGo()
    {
        if(m_Scene01Act != 1)
            return;
        // The count must exceed the setting, so with the default 5 it is the release after the
        // sixth touch that advances the stage.
        if (m_JadeClicks > m_NeededJadeClicks)
        {
            m_JadeClicks = 0;
            m_JadeState++;
            AudioManager.Instance.StopSFXLoop();
            // Stages 1 to 4 each start their own loop; any later stage gets none after the
            // previous loop stops.
            switch(m_JadeState)
            {
                case 1:
                    AudioManager.Instance.LoopSFXSpecific(SFXID.ResetLevel2);
                    break;
                case 2:
                    AudioManager.Instance.LoopSFXSpecific(SFXID.ResetLevel3);
                    break;
                case 3:
                    AudioManager.Instance.LoopSFXSpecific(SFXID.ResetLevel4);
                    break;
                case 4:
                    AudioManager.Instance.LoopSFXSpecific(SFXID.ResetLevel5);
                    break;
            }
            
            // Animator 0 plays one of four shakes, "0_Shake0" to "0_Shake3".
            PlayAnimation("_Shake" + UnityEngine.Random.Range(0, 4), true);
            m_JadeBusrtParticles.Play(true);

        }
        // Once the stage reaches the number of sprite pairs the stone breaks: phase 2 blocks
        // further taps, animator 3 waits for lightning and the music stops.
        if (m_JadeState >= m_JadeStones.Length / 2)
        {
            m_Scene01Act = 2;
            m_JadeImage.enabled = false;

            m_GlowHolder.enabled = true;
            m_TortillaGlow.enabled = true;
            m_JadeBreak.Play(true);
            PlayAnimation("_WaitForLightning", true, 3);
            AudioManager.Instance.PlaySFXSpecific(SFXID.ResetOutro0);
            AudioManager.Instance.StopAllMusic();
        }
        else
        {
            // Otherwise the resting sprite of the current stage, which may be the one just
            // reached.
            m_JadeImage.sprite = m_JadeStones[(m_JadeState * 2)];
        }
    }

    void StopScene02()
    {
        m_Scene2GO.SetActive(false);
        m_CurScene = 2;
    }
    
    /// <summary>
    /// StopScene02 moves m_CurScene to 2 before PlayScene03 plays on scene three's animators.
    /// </summary>
    public void EndScene02()
    {
        StopScene02();
        PlayScene03();
    }

    void PlayScene03()
    {
        m_Scene3GO.SetActive(true);
        PlayAnimation("_Comet", true);
        // Animator 1 plays the astronaut variant, e.g. "1_Comet2", and animators 2 to 5 play
        // "_Comet".
        PlayAnimation("_Comet" + m_CurAstronautAnimation, true, 1);
        PlayAstronautExtra(m_CurAstronautAnimation);
        PlayFromRange("_Comet", 2, 5);
    }

    /// <summary>
    /// Animator 6 plays "6_Comet" plus the id when the id is listed, otherwise "6_Idle"; id 2 gives
    /// "6_Comet2", id 1 gives "6_Idle".
    /// </summary>
    void PlayAstronautExtra(int _animID)
    {
        for(int i = 0; i < m_AstronautsWithExtraAnimation.Length; ++i)
        {
            if(_animID == m_AstronautsWithExtraAnimation[i])
            {
                PlayAnimation("_Comet" + _animID, true, 6);
                return;
            }
        }
        PlayAnimation("_Idle", true, 6);
    }

    public void EndOfResetScene()
    {
        StopAll();
        m_Obstruction.enabled = false;
        PlanetController.Instance.ShowPerks();
        SaveDataManager.Instance.SaveResetStatus(2);
    }

    /// <summary>
    /// Enters the perk view directly without the cinematic, blocking the main UI as LoadReset does.
    /// </summary>
    public void LoadSpace()
    {
        m_OnResetZone = true;
        AudioManager.Instance.PlayMusic(AudioManager.MusicID.PerkSpace);
        for (int i = 0; i < m_Raycasters.Length; ++i)
        {
            m_Raycasters[i].enabled = false;
        }

        m_PurpleAreaCanvas.enabled = false;
        PlanetController.Instance.ShowPerks();
    }

}
