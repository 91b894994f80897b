/*
 * Keeps a small row of on-screen alert slots, each tied to a pooled animator and its button, and
 * drives them from game state. Each call to AvisosTick raises or retires the buy-restaurant and
 * buy-meat alerts from manager queries. It then counts down slot timers, and when one runs out it
 * starts a coroutine that hides that slot and shifts later slots down. TrySubscribeAviso fills the
 * lowest free slot, OnClickAviso routes a button press by animator index to the matching screen,
 * and TryUnsuscribeAviso retires alerts by zeroing their timers. The m_IsBusy flag keeps a
 * subscribe from running while a reorder is in flight.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class AvisosController : TacoBase
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has woken; if several exist, the last
    /// one to wake wins.
    /// </summary>
    private static AvisosController _instance;

    //reference to the Second popup
    public AlertNewDawnPopup m_AlertNewDawnPopup;

    /// <summary>
    /// Animator pool; an animator's index also selects the button in m_AvisosButtons and is the id
    /// OnClickAviso receives.
    /// </summary>
    public RecTAnim[]                   m_RecTAnimators;
    /// <summary>
    /// Free animator indices used as a stack: taken from the end on subscribe, appended back after
    /// a hide animation.
    /// </summary>
    public List<int>                    m_AvailableAnimators;
    /// <summary>
    /// NewOrderAvisos keeps occupied entries packed from index 0, so a slot index is also the
    /// on-screen position.
    /// </summary>
    public AvisoData[]                  m_SubscribedAvisos;
    public AvisoType[]                  m_AvisoID;

    public Button[]                     m_AvisosButtons;
    public int[]                        m_AvisosAmount;

    /// <summary>
    /// True while a subscribe runs or a reorder coroutine is in flight (about 1.5 s); subscribes
    /// and ticks are refused meanwhile.
    /// </summary>
    public bool                         m_IsBusy;
    /// <summary>
    /// Set through LockAvisosPermission; blocks only new subscriptions, and existing alerts keep
    /// ticking.
    /// </summary>
    private bool                        m_AvisosLocked;

    //Pulse
    int m_LastRestCount;
    int m_LastCarneCount;

    private int[] m_AvisoDurations;

    public AvisosController()
    {
        m_AvailableAnimators    = new List<int>() { 0, 1, 2, 3, 4 };
        // Lifetime in ticks indexed by (int)AvisoID, so it needs one entry per id before MAX. -1
        // never runs out on its own: only NewsPublisher (10) and FinishedIngredient (20) expire by
        // count, and the rest wait for a click or TryUnsuscribeAviso to zero them.
        m_AvisoDurations        = new int[] { -1, 10, -1, -1, 20, -1, -1, -1 };
    }



    #region TYPES

    //type agroupation
    public enum AvisoType
    {
        /// <summary>
        /// A type is a dedupe group: TrySubscribeAviso shows at most one alert per type, so ids
        /// sharing a type block each other.
        /// </summary>
        News = 0,
        Offers,
        Finished,
        Quest,
        SleepRest,
        Upgrade,
        Unknown,
    };

    //Aviso Identification
    public enum AvisoID
    {
        BuyCarne = 0,
        NewsPublisher,
        OfferLimited,
        OfferNewDawn,
        FinishedIngredient,
        QuestFinished,
        SleepRest,
        BuyRest,
        MAX
    };

    //Aviso information container
    [System.Serializable]
    public struct AvisoData
    {
        public bool m_Occupied;
        /// <summary>
        /// -1 means no timeout; otherwise counted down by DecreaseTimer, and 0 marks the slot for
        /// removal on the next tick.
        /// </summary>
        public int m_RemainingTicks;
        public AvisoType m_Type;
        public AvisoID m_ID;
        /// <summary>
        /// Index of the animator, and so of the button, held by this slot while it is occupied.
        /// </summary>
        public int m_RecTAnimID;
        /// <summary>
        /// Id-specific payload; for FinishedIngredient it is passed to the map and the restaurant
        /// editor on click.
        /// </summary>
        public int m_AdditionalData;
    }

    #endregion

    #region INIT

    public static AvisosController Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
    }

    #endregion


    //visually add a new aviso to the display
    public bool TrySubscribeAviso(AvisoID _id, int _additionalData = 0)
    {

        if (m_AvisosLocked == true)
        {
            //if avisos are locked just return false
            return false;
        }

        if (m_IsBusy == true)
        {
            Debug.Log("Avisos Controller is Busy try later");
            return false;
        }
        m_IsBusy = true;

        //try gettign the index of the aviso before subscrbing a new one
        int _idx = GetIndexOfAvisoType(GetAvisoType(_id));
        // If an alert of the same type is already up, nothing is added but true is still returned,
        // so callers can repeat the call every tick. For example, BuyCarne while NewsPublisher
        // shows is skipped, since both map to News.
        if (_idx == -1) //if we dont have this type available we can add a new one
        {
            //retrieve an avisobot if available
            int _avisoIdx = GetAvailableAvisoIdx();
            // All slots full: the busy flag must be cleared before leaving, or every later
            // subscribe and tick would be refused.
            if (_avisoIdx == -1)
            {
                m_IsBusy = false;
                return false;
            }

            m_SubscribedAvisos[_avisoIdx].m_Occupied = true;
            m_SubscribedAvisos[_avisoIdx].m_ID = _id;
            m_SubscribedAvisos[_avisoIdx].m_AdditionalData = _additionalData;
            m_SubscribedAvisos[_avisoIdx].m_Type = GetAvisoType(_id);
            m_SubscribedAvisos[_avisoIdx].m_RemainingTicks = m_AvisoDurations[(int)_id];

            // The animator is taken only once a free slot exists. Play gets the bare slot index to
            // show it; NewOrderAvisos adds Length once to move and twice to hide.
            m_SubscribedAvisos[_avisoIdx].m_RecTAnimID = RetrieveRecTAnimatorIdx();
            m_RecTAnimators[m_SubscribedAvisos[_avisoIdx].m_RecTAnimID].Play(_avisoIdx);

            // The sprite is picked by (int)AvisoID, so the sprite array follows the id order.
            m_AvisosButtons[m_SubscribedAvisos[_avisoIdx].m_RecTAnimID].image.sprite = SpriteResources.Instance.m_AvisosSprites[(int)m_SubscribedAvisos[_avisoIdx].m_ID];
            AudioManager.Instance.PlaySFXFromGroup(SFXGroups.Avisos);

        }

        m_IsBusy = false;

        return true;

    }

    //tick check for current deleting avisos
    public void AvisosTick()
    {

        // The whole tick is skipped during a reorder, so timers pause instead of counting through
        // the animation.
        if (m_IsBusy == true)
        {
            return;
        }

        // Requested again on every affordable tick; the type check in TrySubscribeAviso keeps it
        // to one alert.
        if (CityBuilder.Instance.CanAffordNextRestaurantForSale() == true)
        {
            TrySubscribeAviso(AvisoID.BuyRest, 0);
        }
        else
        {
            // Only when the restaurant count changed; TryUnsuscribeAviso still re-checks
            // affordability before zeroing the timer.
            if (m_LastRestCount != CityBuilder.Instance.m_RestaurantCount)
            {
                m_LastRestCount = CityBuilder.Instance.m_RestaurantCount;
                TryUnsuscribeAviso(AvisoID.BuyRest);
            }
        }

        if (
            CarneManager.Instance.CanAffordNextCarneForSale() == true &&
            TutorialManager.Instance.CanDisplayCarneAviso() == true
        )
        {
            TrySubscribeAviso(AvisoID.BuyCarne, 0);
        }
        else
        {
            // Same pattern as the restaurant alert, keyed on the last unlocked meat.
            if (m_LastCarneCount != CarneManager.Instance.GetLastUnlockedCarne())
            {
                m_LastCarneCount = CarneManager.Instance.GetLastUnlockedCarne();
                TryUnsuscribeAviso(AvisoID.BuyCarne);
            }
        }



        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            if (m_SubscribedAvisos[i].m_Occupied == true)
            {
                // Occupied slots are decremented in order until the first expiry. The return then
                // leaves later slots undecremented this tick, so at most one alert is removed per
                // call.
                bool _expired = DecreaseTimer(i);
                if (_expired == true)
                {
                    // Set before the coroutine starts, so no subscribe can claim a slot that is
                    // about to be shifted.
                    m_IsBusy = true;
                    StartCoroutine(NewOrderAvisos(i));
                    return;

                }

            }

        }

    }

    //animation and aviso orderin
    IEnumerator NewOrderAvisos(int _avisoToHide)
    {
        // Hide code is slot + 2 × Length; with five slots, hiding slot 1 plays 11.
        m_RecTAnimators[m_SubscribedAvisos[_avisoToHide].m_RecTAnimID].Play(_avisoToHide + m_SubscribedAvisos.Length * 2); //hide
        yield return new WaitForSeconds(0.5f);

        // The animator goes back to the pool only after the 0.5 s hide, while the slot still holds
        // its id.
        m_AvailableAnimators.Add(m_SubscribedAvisos[_avisoToHide].m_RecTAnimID);

        for (int i = _avisoToHide + 1; i < m_SubscribedAvisos.Length; i++)
        {
            if (m_SubscribedAvisos[i].m_Occupied == true)
            {
                // Later occupied slots play slot + Length to slide down one place; with five
                // slots, slot 3 plays 8.
                m_RecTAnimators[m_SubscribedAvisos[i].m_RecTAnimID].Play(i + m_SubscribedAvisos.Length); //move

            }

        }

        // Compacts the array: each slot from the hidden one onward copies its successor if that
        // one is occupied, otherwise it is cleared. The last slot therefore always ends empty.
        for (int i = _avisoToHide; i < m_SubscribedAvisos.Length; i++)
        {
            if (i + 1 < m_SubscribedAvisos.Length && m_SubscribedAvisos[i + 1].m_Occupied == true)
            {
                m_SubscribedAvisos[i].m_Occupied             = true;
                m_SubscribedAvisos[i].m_Type                 = m_SubscribedAvisos[i + 1].m_Type;
                m_SubscribedAvisos[i].m_ID                   = m_SubscribedAvisos[i + 1].m_ID;
                m_SubscribedAvisos[i].m_RemainingTicks       = m_SubscribedAvisos[i + 1].m_RemainingTicks;
                m_SubscribedAvisos[i].m_RecTAnimID           = m_SubscribedAvisos[i + 1].m_RecTAnimID;
                m_SubscribedAvisos[i].m_AdditionalData       = m_SubscribedAvisos[i + 1].m_AdditionalData;

            }
            else
            {
                m_SubscribedAvisos[i].m_Occupied             = false;
                m_SubscribedAvisos[i].m_RemainingTicks       = 0;

            }
        }


        // Waits for the move animations before accepting subscriptions again; m_IsBusy stays set
        // for 1.5 s in total.
        yield return new WaitForSeconds(1.0f);
        m_IsBusy                    = false;

    }

    //decrease an aviso timer when required
    bool DecreaseTimer(int _idx)
    {
        // -1 is the no-timeout marker and is left untouched.
        if (m_SubscribedAvisos[_idx].m_RemainingTicks == -1)
        {
            return false;
        }

        // Clamped at 0, so a slot whose ticks were set to 0 elsewhere reports expiry on its next
        // check: max(0 - 1, 0) = 0.
        m_SubscribedAvisos[_idx].m_RemainingTicks = Mathf.Max(m_SubscribedAvisos[_idx].m_RemainingTicks - 1, 0);
        if (m_SubscribedAvisos[_idx].m_RemainingTicks == 0)
        {
            return true;

        }

        return false;
    }

    //retrieve an unused gameobject
    int RetrieveRecTAnimatorIdx()
    {
        // Pops from the end: with the starting pool {0,1,2,3,4}, the first alert gets animator 4.
        // Callers reach this only after finding a free slot.
        int ret                         = m_AvailableAnimators[m_AvailableAnimators.Count - 1];
        m_AvailableAnimators.RemoveAt(m_AvailableAnimators.Count - 1);

        return ret;
    }

    //retrieves the index of the current aviso
    int GetIndexOfAvisoType(AvisoID _id)
    {
        // Unlike the AvisoType overload, this matches slots regardless of m_Occupied, so a cleared
        // slot that kept its old type still matches.
        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            if (m_SubscribedAvisos[i].m_Type == GetAvisoType(_id))
            {
                return i;

            }

        }

        return -1;
    }

    int GetIndexOfAvisoType(AvisoType _type)
    {
        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            // Only occupied slots count, because cleared slots keep their old type.
            if (m_SubscribedAvisos[i].m_Occupied == true && m_SubscribedAvisos[i].m_Type == _type)
            {
                return i;
            }
        }

        return -1;
    }

    //grouped the aviso by types, do not repeat
    AvisoType GetAvisoType(AvisoID _id)
    {
        // Ids map onto types many-to-one; any value not listed, such as MAX, becomes Unknown.
        switch (_id)
        {
            case AvisoID.BuyCarne:
            case AvisoID.NewsPublisher:
                {
                    return AvisoType.News;
                }
            case AvisoID.OfferLimited:
            case AvisoID.OfferNewDawn:
                {
                    return AvisoType.Offers;
                }
            case AvisoID.FinishedIngredient:
                {
                    return AvisoType.Finished;
                }
            case AvisoID.QuestFinished:
                {
                    return AvisoType.Quest;
                }
            case AvisoID.SleepRest:
                {
                    return AvisoType.SleepRest;
                }
            case AvisoID.BuyRest:
                {
                    return AvisoType.Upgrade;
                }
            default:
                return AvisoType.Unknown;
        }
    }

    //retrieve available aviso idx
    int GetAvailableAvisoIdx()
    {
        // Lowest free index; with the packed layout, this is the slot right after the last shown
        // alert.
        for(int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            if (m_SubscribedAvisos[i].m_Occupied == false)
            {
                return i;
            }
        }

        return -1;
    }

    public void OnClickAviso (int _id)
    {

        // Clicks are ignored while GameData reports that a piñata click is being validated.
        if (GameData.Instance.ValidatingPinataClick == true)
        {
            return;
        }

        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {

            // _id is the animator index, so the slot is found by m_RecTAnimID; the occupied check
            // skips cleared slots that still hold an old animator id.
            if (m_SubscribedAvisos[i].m_RecTAnimID == _id && m_SubscribedAvisos[i].m_Occupied == true)
            {

                switch(m_SubscribedAvisos[i].m_ID)
                {

                    case AvisoID.FinishedIngredient:
                        {
                            UIMapManager.Instance.m_CityCenterOnChild.LockAndGoTo(m_SubscribedAvisos[i].m_AdditionalData);
                            UIDisplayController.Instance.DisplayCity(false);
                            UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.RestaurantEdit);
                            UIRestaurantEditManager.Instance.RestaurantClick(m_SubscribedAvisos[i].m_AdditionalData);
                            // Zeroing the timer retires the alert on the next AvisosTick, not at
                            // once.
                            m_SubscribedAvisos[i].m_RemainingTicks = 0;

                        }
                        break;
                    case AvisoID.QuestFinished:
                        {
                            // No timer change here, so the quest alert stays up after the click.
                            QuestManager.Instance.QuestButtonClick();
                            UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Missions);

                        }
                        break;

                    case AvisoID.OfferNewDawn:
                        {
                            //bring to the popup
                            float _time = PopUpManager.Instance.DisplayPopupOfSize(PopUpManager.PopUpSize.px370, PopUpManager.PopUpColor.Color0, PopUpManager.PopUpLayer.Bot, false);

                            // -1 is taken as no popup shown, and the alert stays so it can be
                            // clicked again. Otherwise the returned time becomes the delay before
                            // the alert dialog appears.
                            if (_time != -1)
                            {
                                PopUpManager.Instance.SetPopupType(PopupRankType.NewDawn);
                                StartCoroutine(DisplayAlertNewDawnPopup(_time));

                                m_SubscribedAvisos[i].m_RemainingTicks = 0;
                            }
                            
                        }
                        break;
                    case AvisoID.SleepRest:
                        {
                            // While restaurants are still sleeping, the alert stays and each click
                            // jumps to the next one; once none remain, the click retires it.
                            if (GameData.Instance.GetSleepingRestaurants() != 0) //AND THERES ONES CURRENTLY SLEEPING
                            {
                                UIDisplayController.Instance.DisplayCity(false);
                                CityBuilder.Instance.GoToNextSleepingRestaurant();

                            }
                            else
                            {
                                m_SubscribedAvisos[i].m_RemainingTicks = 0;
                            }

                        }
                        break;
                    case AvisoID.BuyRest:
                        {

                            // -1 means no restaurant for sale to go to, so the alert is retired
                            // instead of opening the city.
                            if (CityBuilder.Instance.GoToNextRestaurantForSale() != -1)
                            {
                                UIDisplayController.Instance.DisplayCity(false);

                            }
                            else
                            {
                                m_SubscribedAvisos[i].m_RemainingTicks = 0;
                            }

                        }
                        break;

                    case AvisoID.OfferLimited:
                        {

                            UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Store);
                            UIStoreManager.Instance.DisplayPremiumStore(true);
                            // Goes through TryUnsuscribeAviso, whose default branch zeroes the
                            // timer.
                            TryUnsuscribeAviso(AvisoID.OfferLimited);
                        }
                        break;
                    case AvisoID.BuyCarne:
                        {
                            //carne logic
                            UIDisplayController.Instance.DisplayTaco(false);
                            // Like the quest alert, this leaves the timer alone, so the meat alert
                            // stays after the click.
                            UIOverlayManager.Instance.ButtonClicked((int)UIOverlayManager.OverlayID.Carne);
                            UICarneManager.Instance.UpdateCarneIcons();

                        }
                        break;

                }

                // Stops at the first matching slot.
                break;

            }
        }

    }


    public void TryUnsuscribeAviso(AvisoID _ID)
    {
        //dissapear any aviso of the type
        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            // Acts on the first occupied slot with this id and returns; zeroing the timer lets
            // AvisosTick hide it on its next pass.
            if (m_SubscribedAvisos[i].m_Occupied == true && m_SubscribedAvisos[i].m_ID == _ID)
            {
                switch (_ID)
                {
                    case AvisoID.SleepRest:
                        {
                                // The SleepRest, BuyRest and BuyCarne branches re-check their
                                // condition and keep the alert while it still holds, so an
                                // untimely call leaves a still-valid alert up.
                                if (GameData.Instance.GetSleepingRestaurants() == 0)
                                {
                                    m_SubscribedAvisos[i].m_RemainingTicks = 0;

                            }

                        }
                        return;
                    case AvisoID.BuyRest:
                        {
                            if (CityBuilder.Instance.CanAffordNextRestaurantForSale() == false)
                            {
                                m_SubscribedAvisos[i].m_RemainingTicks = 0;

                            }
                        }
                        return;

                    case AvisoID.OfferNewDawn:
                        {
                            m_SubscribedAvisos[i].m_RemainingTicks = 0;

                        }
                        return;

                    case AvisoID.BuyCarne:
                        {
                            if (CarneManager.Instance.CanAffordNextCarneForSale() == false)
                            {
                                m_SubscribedAvisos[i].m_RemainingTicks = 0;

                            }
                        }
                        return;

                    default:
                        {
                            m_SubscribedAvisos[i].m_RemainingTicks = 0;
                        }
                        return;
                }


            }

        }

    }

    public void DisplayAlerts(bool _show)
    {

        for(int i = 0; i < m_AvisosButtons.Length; i++)
        {
            // Covers every button, occupied or not; slot data and timers are left unchanged.
            m_AvisosButtons[i].image.enabled = _show;
            m_AvisosButtons[i].enabled = _show;

        }

    }

    public void LockAvisosPermission(bool _lock)
    {
        m_AvisosLocked = _lock;
    }
    public bool ItsDisplayingAvisos()
    {
        // True as soon as any slot is occupied, including one still playing its hide animation.
        for (int i = 0; i < m_SubscribedAvisos.Length; i++)
        {
            if (m_SubscribedAvisos[i].m_Occupied == true)
            {

                return true;

            }

        }

        return false;
    }

    //Display the Dialog Popup after a period
    IEnumerator DisplayAlertNewDawnPopup(float _delay)
    {

        // Texts are filled at once; the canvas is shown only after the delay returned by the popup
        // call.
        m_AlertNewDawnPopup.SetTexts(UIStoreManager.Instance.GetNewDawnCost());
        yield return new WaitForSeconds(_delay);
        m_AlertNewDawnPopup.SetCanvasVisible(true);
    }

}
