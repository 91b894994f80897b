/*
 * Drives one carne card through three display states: locked, unlocked but not yet bought, and
 * purchased. Each state method sets the three description lines, the button texts, which icons
 * show and the sprites, then calls UpdateInfo to write the lines into the description label. The
 * card's button passes its ID to UICarneManager through Upgrade. SetFlavorText only rewrites the
 * first line, so the label keeps its old text until UpdateInfo runs again.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CarneButtonData : TacoBase
{
	public void Upgrade()
	{
		UICarneManager.Instance.Upgrade(this.m_CarneID);
	}

	/// <summary>
	/// Emptying all three lines makes UpdateInfo blank the description, and the black tint hides
	/// the carne image behind a silhouette.
	/// </summary>
	public void LockCarne()
	{
		this.m_StrLine1 = string.Empty;
		this.m_StrLine2 = string.Empty;
		this.m_StrLine3 = string.Empty;
		this.m_QuestionMark.enabled = true;
		this.m_Lock.enabled = true;
		this.m_Btn_BG.enabled = false;
		this.m_Btn.interactable = false;
		this.m_MaxLevelIcon.enabled = false;
		this.m_Header_Btn.text = string.Empty;
		this.m_Content_Btn.text = string.Empty;
		this.m_Holder.sprite = SpriteResources.Instance.m_PopupHolders[1];
		this.m_CarneImage.color = Color.black;
		this.UpdateInfo();
	}

	public void PurchasedCarne()
	{
		// Carne 0 gets no button and no level text, and its description lines keep whatever they
		// held before this call.
		if (this.m_CarneID == 0)
		{
			this.m_Header_Btn.text = string.Empty;
			this.m_Content_Btn.text = string.Empty;
			this.m_Lock.enabled = false;
			this.m_Btn_BG.enabled = false;
			this.m_QuestionMark.enabled = false;
			this.m_MaxLevelIcon.enabled = false;
			this.m_Btn.interactable = false;
		}
		else
		{
			this.m_StrLine1 = this.GetStringColorized(LanguageData.Instance.GetInfo("Carnes", this.m_CarneID.ToString()), TacoBase.SergeColor.YELLOW) + UICarneManager.Instance.GetCarneLevelStr(this.m_CarneID) + "\n";
			this.m_StrLine2 = UICarneManager.Instance.GetCarneCurTPDStr(this.m_CarneID) + "\n";
			this.m_StrLine3 = UICarneManager.Instance.GetCarneNextTPDStr(this.m_CarneID);
			// A carne at level 256 is treated as capped, so the level-up button is hidden and the
			// max-level icon is shown instead.
			if (CarneManager.Instance.GetCarneLevel(this.m_CarneID) == 256)
			{
				this.m_Header_Btn.text = string.Empty;
				this.m_Content_Btn.text = string.Empty;
				this.m_Btn_BG.enabled = false;
				this.m_MaxLevelIcon.enabled = true;
				this.m_Btn.interactable = false;
			}
			else
			{
				this.m_Header_Btn.text = LanguageData.Instance.GetInfo("Button", "levelup");
				this.m_Content_Btn.text = this.GetInlineStr(TacoBase.InlineGraphID.TACO) + this.To4DFormat(CarneManager.Instance.GetCarneCost(this.m_CarneID));
				this.m_Btn_BG.enabled = true;
				this.m_MaxLevelIcon.enabled = false;
				this.m_Btn.interactable = true;
			}
			this.m_Lock.enabled = false;
			this.m_QuestionMark.enabled = false;
		}
		// These sprites are set in both branches, so carne 0 also gets the purchased look.
		this.m_Btn_BG.sprite = SpriteResources.Instance.m_ButtonColors[6];
		this.m_Holder.sprite = SpriteResources.Instance.m_PopupHolders[7];
		this.UpdateInfo();
	}

	public void UnlockedCarne()
	{
		this.m_StrLine1 = this.GetStringColorized(LanguageData.Instance.GetInfo("Carnes", this.m_CarneID.ToString()), TacoBase.SergeColor.YELLOW) + UICarneManager.Instance.GetCarneLevelStr(this.m_CarneID) + "\n";
		this.m_StrLine2 = UICarneManager.Instance.GetCarneCurTPDStr(this.m_CarneID) + "\n";
		this.m_StrLine3 = UICarneManager.Instance.GetCarneNextTPDStr(this.m_CarneID);
		this.m_Header_Btn.text = LanguageData.Instance.GetInfo("Button", "purchase");
		// Only a cost of exactly zero shows the "free" label; any other cost shows the taco icon
		// and the formatted price.
		if (CarneManager.Instance.GetCarneCost(this.m_CarneID) == 0.0)
		{
			this.m_Content_Btn.text = LanguageData.Instance.GetInfo("Button", "free");
		}
		else
		{
			this.m_Content_Btn.text = this.GetInlineStr(TacoBase.InlineGraphID.TACO) + this.To4DFormat(CarneManager.Instance.GetCarneCost(this.m_CarneID));
		}
		this.m_Lock.enabled = false;
		this.m_Btn_BG.enabled = true;
		this.m_QuestionMark.enabled = false;
		this.m_MaxLevelIcon.enabled = false;
		this.m_Btn.interactable = true;
		this.m_Btn_BG.sprite = SpriteResources.Instance.m_ButtonColors[3];
		this.m_Holder.sprite = SpriteResources.Instance.m_PopupHolders[0];
		this.m_CarneImage.color = Color.white;
		this.UpdateInfo();
	}

	public void UpdateInfo()
	{
		this.m_Description.text = this.m_StrLine1 + this.m_StrLine2 + this.m_StrLine3;
	}

	public void SetFlavorText()
	{
		int max = CarneManager.Instance.GetLastUnlockedCarne();
		// The upper bound is exclusive, so a value of 3 can pick carnes 0, 1 or 2 but never 3.
		int carneIndex = UnityEngine.Random.Range(0, max);
		// UpdateInfo is not called here, so the caller must call it before the flavor text
		// appears.
		this.m_StrLine1 = LanguageData.Instance.GetInfo("Carnes", carneIndex.ToString()) + ": " + LanguageData.Instance.GetInfo("FlavorCarnes", carneIndex.ToString());
	}

	public Image m_QuestionMark;

	public Image m_CarneImage;

	public Image m_Holder;

	public Image m_Lock;

	public Image m_Btn_BG;

	public Image m_MaxLevelIcon;

	public TextMeshProUGUI m_Header_Btn;

	public TextMeshProUGUI m_Content_Btn;

	public TextMeshProUGUI m_Description;

	public Button m_Btn;

	[SerializeField]
	private int m_CarneID;

	/// <summary>
	/// These three lines are filled in by the state methods and joined only in UpdateInfo.
	/// </summary>
	private string m_StrLine1;

	private string m_StrLine2;

	private string m_StrLine3;
}
