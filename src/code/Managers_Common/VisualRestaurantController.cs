/*
 * Keeps a restaurant's on-screen block in step with its Restaurant. While enabled it listens to
 * the restaurant's state-change event, forwarding landscape states to the sky controller and the
 * map icon. UpdateInfo fills the block's texts and refreshes level and bonus only when they
 * change. UpdateVisuals picks the building sprite, wakes or sleeps one set of chefs and chooses
 * which block panels show. Where a variant index is passed, it is 2 with a restaurant relic, 1 for
 * prestige and 0 otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;


public class VisualRestaurantController : TacoBase
{
    public List<ChefController> m_ChefControllers = new List<ChefController>();
	public List<ChefController> m_ChefPrestigeControllers = new List<ChefController>();
	
	/// <summary>
	/// -1 makes the first RefreshLevel push any other level to the block.
	/// </summary>
	private short m_LastLevel = -1;

    /// <summary>
    /// -1 never equals the computed bonus of the first call unless the raw bonus is exactly -2, so
    /// that call normally pushes a value.
    /// </summary>
    private float m_LastBonus = -1.0f;
    private float m_CurBonus = 0.0f;

    public Restaurant m_Restaurant;
    public SkyController m_SkyController;
	
	public BlockData m_BlockData;

    public Image m_Image;
    public Image m_LegacyWindow;

	public List<Image> m_Windows = new List<Image>();
	public List<Image> m_PrestigeWindows = new List<Image>();

    private LandscapeState m_CurState;

	private void OnEnable()
	{
		// Setting enabled to false here makes Unity call OnDisable, whose matching null check then
		// skips the unsubscribe.
		if (m_Restaurant == null || m_SkyController == null)
		{
			Debug.LogWarning("missing Restaurant or SkyController reference in " + name);
			enabled = false; // disables this script
			return;
		}

		// Subscribing here and unsubscribing in OnDisable keeps a single handler across
		// disable/enable cycles.
		m_Restaurant.EV_StateChange += ChangeState;
	}

    public void SetupLegacyWindow()
    {
        // The same image goes into both lists; calling this twice adds it twice.
        m_Windows.Add(m_LegacyWindow);
        m_SkyController.m_Windows.Add(m_LegacyWindow);
    }

	private void OnDisable()
	{
        if (m_Restaurant == null || m_SkyController == null)
        { return; }

		m_Restaurant.EV_StateChange -= ChangeState;
	}

    public void ChangeState(LandscapeState _state)
    {
        // EARLY and NIGHT are always applied and switch the map icon awake or asleep, while MID is
        // accepted only after EARLY and LATE only after EARLY or MID. E.g. EARLY, LATE, MID leaves
        // the state at LATE.
        switch (_state)
        {
            case LandscapeState.EARLY:
                m_CurState = _state;
                UIMapManager.Instance.ChangeIconStatus(m_Restaurant.m_ID,MapIconStatus.AWAKE);
                m_SkyController.DoTransition((int)m_CurState, (m_Restaurant.HAS_RESTAURANT_RELIC) ? 2 : (m_Restaurant.IS_PRESTIGE ? 1 : 0));
                break;
            case LandscapeState.MID:
                if (m_CurState == LandscapeState.EARLY)
                {
                    m_CurState = _state;
                    m_SkyController.DoTransition((int)m_CurState, (m_Restaurant.HAS_RESTAURANT_RELIC) ? 2 : (m_Restaurant.IS_PRESTIGE ? 1 : 0));
                }
                break;
            case LandscapeState.LATE:
                if (m_CurState == LandscapeState.MID || m_CurState == LandscapeState.EARLY)
                {
                    m_CurState = _state;
                    m_SkyController.DoTransition((int)m_CurState, (m_Restaurant.HAS_RESTAURANT_RELIC) ? 2 : (m_Restaurant.IS_PRESTIGE ? 1 : 0));
                }
                break;
            case LandscapeState.NIGHT:
                m_CurState = _state;
                UIMapManager.Instance.ChangeIconStatus(m_Restaurant.m_ID, MapIconStatus.SLEEP);
                m_SkyController.DoTransition((int)m_CurState, (m_Restaurant.HAS_RESTAURANT_RELIC) ? 2 : (m_Restaurant.IS_PRESTIGE ? 1 : 0));
                break;
        }
    }
	public void UpdateInfo(bool _updatedByTick = false)
    {
        if (_updatedByTick)
        {

            // Tick-driven refreshes only run for restaurants within one index of the map's goal; a
            // goal of 3 updates 2, 3 and 4.
            var curRestaurant = UIMapManager.Instance.m_CityCenterOnChild.GetGoalIndex();

            if (Mathf.Abs(curRestaurant - m_Restaurant.m_ID) > 1)
            {
                return;
            }
        }

        m_BlockData.m_ButtonProfitsHeader.text = LanguageData.Instance.GetInfo("Button", "wakeup");
		
		// A sleeping restaurant shows its storage on the wake-up button; an awake one shows
		// remaining time and earnings.
		if (!m_Restaurant.m_IsAwake)
        {
			m_BlockData.m_ButtonProfitsContent.text = GetInlineStr(InlineGraphID.TACO) + GetStringColorized(To4DFormat(CityBuilder.Instance.GetRestaurantStorage(m_Restaurant.m_ID)), NorberiaColor.CREAM);
        }
        else
        {
            m_BlockData.m_CurWorkTime.text = GetInlineStr(InlineGraphID.OPENTIME) + GetStringColorized(ToTimeFormat(m_Restaurant.GetRemainingTicks()), NorberiaColor.BLUESKY);
            m_BlockData.m_Earnings.text = GetInlineStr(InlineGraphID.EARNINGS) + GetStringColorized(To4DFormat(CityBuilder.Instance.GetRestaurantStorage(m_Restaurant.m_ID)), NorberiaColor.CREAM);
        }

        RefreshLevel();
        RefreshGlobalBonusPercentage();
    }

    public void RefreshLevel()
	{ 
		if (m_LastLevel != m_Restaurant.m_RestaurantLevel)
		{
			m_BlockData.UpdateLevel(m_Restaurant.m_RestaurantLevel);
			m_LastLevel = m_Restaurant.m_RestaurantLevel;
		}
	}
	
	public void RefreshHappiness()
	{
        // Zero happiness takes precedence, so a restaurant whose maximum is 0 shows HAPPY_1.
        if (m_Restaurant.CurHappiness == 0)
        {
            m_BlockData.UpdateHappiness(m_Restaurant.CurHappiness, InlineGraphID.HAPPY_1);
        }
        else if (m_Restaurant.CurHappiness == m_Restaurant.MaxHappiness)
        {
            m_BlockData.UpdateHappiness(m_Restaurant.CurHappiness, InlineGraphID.HAPPY_3);
        }
        else
        {
            m_BlockData.UpdateHappiness(m_Restaurant.CurHappiness, InlineGraphID.HAPPY_2);
        }
	}
    private void RefreshGlobalBonusPercentage()
    { 
        // Adding 1 turns the bonus into a multiplier, e.g. 0.25 becomes 1.25 and is shown green;
        // exact float comparison limits updates to changes.
        m_CurBonus = CityBuilder.Instance.GetGlobalBonusForRestaurant(m_Restaurant.m_ID, true) + 1f;
        if (m_LastBonus != m_CurBonus)
        {
            m_LastBonus = m_CurBonus;
            if (m_CurBonus > 1f)
            {
                m_BlockData.UpdateProductionPercentage(m_CurBonus, SergeColor.GREENPASTEL);
            }
            else { 
                m_BlockData.UpdateProductionPercentage(m_CurBonus, SergeColor.WHITE);
            }
        }
    }

	public void UpdateVisuals()
	{
        // In the for-sale branch below, every image in m_Windows and m_PrestigeWindows is switched
        // off after this call.
        m_SkyController.EnableWindows((m_Restaurant.HAS_RESTAURANT_RELIC) ? 2 : (m_Restaurant.IS_PRESTIGE ? 1 : 0));

		if (m_Restaurant.m_ForSale)
		{
			if(GameData.Instance.m_IsLegacy && m_Restaurant.m_ID == 0)
			    m_Image.sprite = SpriteResources.Instance.m_LegacyRestaurantForSale;
			else
			    m_Image.sprite = SpriteResources.Instance.m_ForSaleRestaurants[m_Restaurant.m_ID];
            m_Image.SetNativeSize();

            for (int i = 0; i < m_ChefControllers.Count; i++)
            {
                m_ChefControllers[i].Sleep();
            }

            for (int i = 0; i < m_ChefPrestigeControllers.Count; i++)
			{
				m_ChefPrestigeControllers[i].Sleep();
			}

            // A cost of exactly 0 shows the localised free label instead of a number.
            if (CityBuilder.Instance.GetRestaurantCost(m_Restaurant.m_ID) == 0)
            {
                m_BlockData.m_Cost.text = GetStringColorized(LanguageData.Instance.GetInfo("Button", "free"), NorberiaColor.CREAM);
            }
            else
            {
                m_BlockData.m_Cost.text = To4DFormat(CityBuilder.Instance.GetRestaurantCost(m_Restaurant.m_ID)) + GetInlineStr(InlineGraphID.TACO);
            }
			

            for (int i = 0; i < m_Windows.Count; i++)
            {
                m_Windows[i].enabled = false;
            }

			for (int i = 0; i < m_PrestigeWindows.Count; i++)
			{
				m_PrestigeWindows[i].enabled = false;
			}

            DoSetActive(false,false,true);
			
			return;
		}
		
        // Sprite priority is relic, then prestige, then normal; restaurant 0 in legacy mode uses
        // the dedicated legacy sprites.
        if (m_Restaurant.HAS_RESTAURANT_RELIC)
        { 
            m_Image.sprite = SpriteResources.Instance.m_RelicRestaurants[m_Restaurant.GET_REST_RELIC_ID];
		}
		else if (m_Restaurant.IS_PRESTIGE)
		{
			if(GameData.Instance.m_IsLegacy && m_Restaurant.m_ID == 0)
			    m_Image.sprite = SpriteResources.Instance.m_LegacyRestaurantPrestige;
			else
			    m_Image.sprite = SpriteResources.Instance.m_PrestigeRestaurants[m_Restaurant.m_ID];
        }
		else
		{
			if(GameData.Instance.m_IsLegacy && m_Restaurant.m_ID == 0)
			    m_Image.sprite = SpriteResources.Instance.m_LegacyRestaurantNormal;
			else
			    m_Image.sprite = SpriteResources.Instance.m_SpriteRestaurants[m_Restaurant.m_ID];
		}
		m_Image.SetNativeSize();
		
		if (m_Restaurant.m_IsAwake)
		{
			DoSetActive(true);

            #region CHEF_STUFF
            bool _curChefWorks = false;
            bool _curChefIsSpecial = false;
            int _totalChefs = 0;
            int _totalSpecialChefs = 0;
            int _indexOfValid = -1;


			// Relic restaurants sleep both chef sets, prestige ones wake only the prestige set and
			// normal ones only the regular set.
			if(m_Restaurant.HAS_RESTAURANT_RELIC)
			{
				for(int i = 0;i < m_ChefPrestigeControllers.Count; ++i)
				{
					m_ChefPrestigeControllers[i].Sleep();
				}
				for(int i = 0;i < m_ChefControllers.Count; ++i)
				{
					m_ChefControllers[i].Sleep();
				}
			}
			
			else if (m_Restaurant.IS_PRESTIGE)
			{
				for (int i = 0; i < m_ChefPrestigeControllers.Count; i++)
				{
					m_ChefPrestigeControllers[i].WakeUp(out _curChefWorks, out _curChefIsSpecial);
				
					if (_curChefWorks)
					{
						_totalChefs++;
						_totalSpecialChefs = (_curChefIsSpecial) ? _totalSpecialChefs + 1 : _totalSpecialChefs;
						_indexOfValid = i;
					}
				}

                for (int i = 0; i < m_ChefControllers.Count; i++)
				{
					m_ChefControllers[i].Sleep();
				}
				
			}
            else
            {
                for (int i = 0; i < m_ChefControllers.Count; i++)
                {
                    m_ChefControllers[i].WakeUp(out _curChefWorks, out _curChefIsSpecial);

                    if (_curChefWorks)
                    {
                        _totalChefs++;
                        _totalSpecialChefs = (_curChefIsSpecial) ? _totalSpecialChefs + 1 : _totalSpecialChefs;
                        _indexOfValid = i;
                    }
                }

				for (int i = 0; i < m_ChefPrestigeControllers.Count; i++)
				{
					m_ChefPrestigeControllers[i].Sleep();
				}
            }
            #endregion
        }
        else
		{
			// CLOSED
			DoSetActive(true,true);
			
			for (int i = 0; i < m_ChefControllers.Count; i++)
			{
				m_ChefControllers[i].Sleep();
			}

			for (int i = 0; i < m_ChefPrestigeControllers.Count; i++)
			{
				m_ChefPrestigeControllers[i].Sleep();
			}
		}
	}
	
	private void DoSetActive(bool _header = false, bool _wakeUP = false, bool _purchase = false)
	{
		m_BlockData.DisplayHeaders(_header);
		// Awake info shows when exactly one of _header and _wakeUP is set: open gives headers plus
		// awake info, closed gives headers plus the wake-up button, and for sale gives only the
		// purchase button, hiding salsa icons and the edit button.
		m_BlockData.DisplayAwakeInfo(_header != _wakeUP);
		m_BlockData.DisplayButtonProfits(_wakeUP);
		m_BlockData.DisplayButtonPurchase(_purchase);
        m_BlockData.DisplaySalsaIcons(!_purchase);
        m_BlockData.DisplayRestEditButton(!_purchase);
    }
}
