/*
 * Runs a looping sprite animation on a UI Image for one crowd member eating. A controller calls
 * Play, which picks a sprite-name prefix and an animation, and later calls Stop; Update moves
 * through frames only in between. Each sprite name is the prefix plus the current frame's
 * m_FrameNumberID, fetched from CrowdGetSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class TacoPeople : MonoBehaviour {

    [SerializeField]
    private Image m_Img;

    private float m_ETA;
    private bool m_playing;
    private string m_ID;
    private int maxModels;
    private int maxPersons;
    private int maxSpecials;
    private int personID;
    private int modelID;
    private bool special;

    private CrowdPeopleAnimation.AnimationID anim;
    private int idx;

	// Use this for initialization
	void Start () {

        m_ETA = 0f;

        maxModels = 3;
        maxPersons = 11;
        maxSpecials = 15;

        anim = CrowdPeopleAnimation.Instance.GetAnimation("TacoEating");
    }
	
	// Update is called once per frame
	void Update () {

        if (!m_playing)
            return;

        PlayAnim();
	}

    private void PlayAnim()
    {
        m_ETA += Time.deltaTime;

        // Subtracting the duration keeps leftover time, so a 0.1 s frame reached at 0.12 s starts
        // the next frame at 0.02 s. At most one frame advances per Update.
        if (m_ETA > anim.m_Frames[idx].m_Duration)
        {
            m_ETA -= anim.m_Frames[idx].m_Duration;
            idx++;
            if (idx >= anim.m_Frames.Length)
                idx = 0;
            m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_ID + anim.m_Frames[idx].m_FrameNumberID);
        }
    }

    //From Controller
    public void Play(bool isBarba = false, bool isTuto = false, bool isEclipse = false, bool isForced = false)
    {
        // isBarba wins over isForced when both are set.
        if (isBarba)
            SetBarbaID(isTuto, isEclipse);
        else if (isForced)
            SetIDForced();
        else
            SetID();
        m_playing = true;
    }

    //From Controller
    public void Stop()
    {
        m_playing = false;
    }

    private void SetID()
    {
        // The special chance is 1% per restaurant, capped at 20%. With 8 restaurants it is 8%;
        // with 30 it is 20%.
        special = Random.value < Mathf.Min(CityBuilder.Instance.m_RestaurantCount * 0.01f, 0.2f);
        // Integer Random.Range excludes its upper bound, so persons run from 1 to 10, specials
        // from 1 to 14, and models from 1 to 2.
        personID = Random.Range(1, special ? maxSpecials : maxPersons);
        modelID = Random.Range(1, maxModels);
        anim = CrowdPeopleAnimation.Instance.GetAnimation("TacoEating");

        if (!special)
            m_ID = "P" + (personID < 10 ? "0" : "") + personID.ToString() + "_M0" + modelID.ToString() + "_";
        else
            m_ID = "SP" + (personID < 10 ? "0" : "") + personID.ToString() + "_";

        // idx is not reset here, so the frame carries on from the previous animation.
        m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_ID + anim.m_Frames[idx].m_FrameNumberID);
    }

    private void SetIDForced()
    {
        special = true;
        personID = 5;
        modelID = 0;
        anim = CrowdPeopleAnimation.Instance.GetAnimation("TacoEating");

        m_ID = "SP05_";

        m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_ID + anim.m_Frames[idx].m_FrameNumberID);
    }

    private void SetBarbaID(bool Tuto, bool Eclipse)
    {
        special = true;
        personID = 15;
        // Yields 0 or 1, which picks BarbaTuto0 or BarbaTuto1.
        modelID = Random.Range(0, 10) % 2;

        m_ID = "SP15_";
        if (Eclipse)
            anim = CrowdPeopleAnimation.Instance.GetAnimation("BarbaEclipse");
        else if (Tuto)
            anim = CrowdPeopleAnimation.Instance.GetAnimation("BarbaTuto" + modelID.ToString());
        else
            anim = CrowdPeopleAnimation.Instance.GetAnimation(Random.value < 0.5f ? "TacoEating" : "BarbaTuto" + modelID.ToString());

        // Starts at a random frame rather than the first.
        idx = Random.Range(0, anim.m_Frames.Length);
        m_Img.sprite = CrowdGetSprite.Instance.GetSprite(m_ID + anim.m_Frames[idx].m_FrameNumberID);
    }

    /// <summary>
    /// This is 5 after a forced play and 15 after a Barba play.
    /// </summary>
    public int ID
    {
        get
        {
            return personID;
        }
    }

    public bool IsSpecial
    {
        get
        {
            return special;
        }
    }


}
