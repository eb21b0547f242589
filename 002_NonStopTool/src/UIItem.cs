/*
 * Fills one item slot in a list from either an ItemInfo or a bare rtDataItem, showing its icon,
 * name, level, grade frame and grade stars, or hiding everything when given null. SetInfo resets
 * the slot, hands the static data to SetData and then re-applies the icon and grade from the
 * ItemInfo before writing the level. Equipment grades run through SetEquipGrade, which sets the
 * frame and background and then rebuilds the star row from a pool that persists across calls.
 * ShowExist greys out an already-filled slot, and SetItemCount adds an optional count label on
 * top.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using nonstopCommon;
using nonstopCommon.Data;

public class UIItem : UIListItemBase
{
    /// <summary>
    /// Null until SetInfo gets a non-null ItemInfo; UpdateLevelInfo does nothing while it is null,
    /// and a slot filled only through SetData keeps it null.
    /// </summary>
    protected ItemInfo          m_ItemInfo;
	public UISprite             m_Icon;
    public UISprite             m_IconBG;
    public UILabel              m_labelLevel;
    public UISprite             m_spriteEquipGrade;
    public UILabel              m_labelItemName;
    public UILabel              m_labelItemCount;

    public Transform            m_tranStar;
	/// <summary>
	/// Applied to each star sprite when it is first created, so changing these later only affects
	/// stars added after the change.
	/// </summary>
	public int					m_nDepthStar;
	/// <summary>
	/// Star width and height in pixels, and also the spacing unit passed to the centred layout.
	/// </summary>
	public int					m_nSizeStar;
	/// <summary>
	/// Star sprites already created under m_tranStar; they are reused and hidden rather than
	/// destroyed, so the list only ever grows.
	/// </summary>
	private List<UISprite>		m_listStar = new List<UISprite>();

    protected override void Awake()
    {
        base.Awake();
    }

    public virtual void Init()
    {
        m_ItemInfo = null;
    }

    public virtual void SetInfo(ItemInfo itemInfo)
    {
        // Clears any previous ItemInfo first so a null argument leaves no stale reference behind.
        Init();

        m_ItemInfo = itemInfo;
        
        if (itemInfo == null)
        {
            EmptySlot();
            return;
        }

        // SetData does the common visibility setup; the lines after it then override the icon and
        // grade using the ItemInfo's own values.
        SetData(itemInfo.GetItemData());

        // Here the atlas and icon come from the ItemInfo's item type and icon name, replacing what
        // SetData just set from the static data.
        RUITools.SetSprite(m_Icon, UIFuntion.GetSpriteAtlas(m_Icon.atlas, m_ItemInfo.GetItemType()), UIFuntion.GetItemIconName(m_ItemInfo.GetItemIconName(), true), false);
        RUITools.SetLabelText(m_labelLevel, string.Empty);

        // Equip Grade
        if (m_ItemInfo.GetItemType() == CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            SetEquipGrade(m_ItemInfo.GetEquipGrade());
        }
        else
        {
            // Non-equipment hides the grade frame; SetData has already hidden the star row, so no
            // stars show.
            RUITools.SetActive(m_spriteEquipGrade, false);
        }

        // Runs last so the level text overwrites the empty string set just above.
        UpdateLevelInfo();
    }

    public virtual void SetData(rtDataItem itemData)
    {
        if (itemData == null)
        {
            EmptySlot();
            return;
        }

        // Stars start hidden here; SetEquipGrade turns the row back on only for equipment.
        RUITools.SetActive(m_tranStar, false);
        RUITools.SetActive(m_Icon, true);
        RUITools.SetActive(m_IconBG, false);
        RUITools.SetActive(m_labelLevel, true);
        RUITools.SetActive(m_labelItemName, true);
        // The count label stays hidden until SetItemCount is called.
        RUITools.SetActive(m_labelItemCount, false);

        RUITools.SetSprite(m_Icon, UIFuntion.GetSpriteAtlas(m_Icon.atlas, itemData), UIFuntion.GetItemIconName(itemData.m_strIconName, true), false);
        RUITools.SetLabelText(m_labelLevel, string.Empty);
        RUITools.SetActive(m_spriteEquipGrade, false);
        RUITools.SetLabelText(m_labelItemName, NonStopDataManager.ToLocalize(itemData.m_strName));
        if (itemData.m_itemType == CommDefine.ITEM_TYPE.IT_EQUIP)
        {
            // Items whose type is IT_EQUIP are expected to be rtDataEquip instances so that their
            // grade can be read.
            rtDataEquip rtEquip = (rtDataEquip)itemData;
            SetEquipGrade(rtEquip.m_Grade);
        }
    }

    protected virtual void EmptySlot()
    {
        RUITools.SetActive(m_Icon, false);
        RUITools.SetActive(m_IconBG, false);
        RUITools.SetActive(m_labelLevel, false);
        RUITools.SetActive(m_spriteEquipGrade, false);
        RUITools.SetActive(m_labelItemName, false);
        RUITools.SetActive(m_labelItemCount, false);
        RUITools.SetActive(m_tranStar, false);
    }

    protected virtual void SetEquipGrade(CommDefine.EQUIP_GRADE eGrade)
    {
        string strFrameName = UIFuntion.GetEquipGradeSpriteName(eGrade);
        // An empty sprite name from the lookup means this grade has no frame, so both the frame
        // and its background are hidden.
        if(strFrameName != string.Empty)
        {
            RUITools.SetActive(m_spriteEquipGrade, true);
            RUITools.SetSprite(m_spriteEquipGrade, strFrameName);

            RUITools.SetActive(m_IconBG, true);
            RUITools.SetSprite(m_IconBG, UIFuntion.GetEquipGradeBGSpriteName(eGrade));

        }
        else
        {
            RUITools.SetActive(m_IconBG, false);
            RUITools.SetActive(m_spriteEquipGrade, false);
        }

        // Runs for every grade, including ones without a frame, because the star count comes
        // straight from the grade value.
        SetEquipGradeStar(eGrade);

    }

    public void UpdateLevelInfo()
    {
        if (m_ItemInfo == null)
            return;

        // Reuses a shared text buffer, so it is cleared first; at level 0 or below the label
        // becomes empty, and level 12 gives "Lv.12".
        GlobalFuntion.strLocal.Clear();
        if (m_ItemInfo.GetItemLevel() > 0)
        {
            GlobalFuntion.strLocal.Append("Lv.");
            GlobalFuntion.strLocal.Append(m_ItemInfo.GetItemLevel().ToString());
        }

        RUITools.SetLabelText(m_labelLevel, GlobalFuntion.strLocal);
    }

    /// <summary>
    /// Shows the count label and writes either the plain number format or the measure format, with
    /// an optional leading "+"; for example bPlus true with bMeasure false writes "+" followed by
    /// the plain-formatted count.
    /// </summary>
    public virtual void SetItemCount(double dCount, bool bMeasure = false, bool bPlus=false)
    {
        RUITools.SetActive(m_labelItemCount, true);

        GlobalFuntion.strLocal.Clear();
        if (bPlus)
        {
            GlobalFuntion.strLocal.Append("+");
        }
        if ( bMeasure == false )
        {
            GlobalFuntion.strLocal.Append(TelrariaFuntion.PositionalNumber(dCount));
        }
        else
        {
            GlobalFuntion.strLocal.Append(UIFuntion.GetMeasureString(dCount));
        }
        RUITools.SetLabelText(m_labelItemCount, GlobalFuntion.strLocal);
    }

    protected void SetEquipGradeStar(CommDefine.EQUIP_GRADE eGrade)
	{
		// Without a star container the slot shows no stars, and the pool stays empty.
		if(m_tranStar == null)
			return;

		RUITools.SetActive(m_tranStar, true);

		// The pool size is captured before the loop so that stars created in this call are not
		// hidden by the second loop.
		int nStarCount = m_listStar.Count;
		// The grade's integer value is the number of stars. With 2 pooled stars and grade 4,
		// indices 0 and 1 are reused and 2 and 3 are instantiated; with 3 pooled and grade 1, only
		// index 0 shows and indices 1 and 2 are hidden.
		for( int n = 0; n < (int)eGrade;n++)
		{
            Transform trStar;
			if( nStarCount <= n )
			{
				GameObject goStar = UnitySingleton<ResourceManager>.Instance.GetUIPrefab("UI_Star");
				trStar = ((GameObject)GameObject.Instantiate(goStar)).transform;
				// Parents the new star under m_tranStar, then resets its local transform so it
				// starts at the container's origin before being placed on x.
				trStar.parent = m_tranStar;
				trStar.localPosition = Vector3.zero;
				trStar.localRotation = Quaternion.identity;
				trStar.localScale = Vector3.one;
                
                UISprite spriteStar = trStar.GetComponent<UISprite>();
                spriteStar.depth = m_nDepthStar;
                spriteStar.width = m_nSizeStar;
                spriteStar.height = m_nSizeStar;
                
                m_listStar.Add(spriteStar);
			}
			else
			{
				trStar = m_listStar[n].transform;
			}

			RUITools.SetActive(trStar, true);
			Vector3 vPos = trStar.localPosition;
			
			// Only x is recomputed; the helper is given the total star count, this star's index
			// and the star size.
			vPos.x = TelrariaFuntion.GetPosForCenterSort((int)eGrade, n, m_nSizeStar);
			trStar.localPosition = vPos;
			
			RUITools.SetSprite(m_listStar[n], "Icon_Star_Img");
			
		}

		for( int n = (int)eGrade; n < nStarCount; n++)
		{
			RUITools.SetActive(m_listStar[n], false);
		}		
	}

    public virtual void ShowExist(bool bExist)
    {
        // A missing item greys the icon, hides the grade frame and swaps the background to a grey
        // sprite; passing true shows the frame again but leaves the background sprite as it is.
        m_Icon.GrayScale(!bExist);
        RUITools.SetActive(m_spriteEquipGrade, bExist);
        if( bExist == false)
        {
            RUITools.SetSprite(m_IconBG, "Equip_Back_Gray");
        }        

        // Covers every pooled star, including ones currently hidden, so they already have the
        // right sprite if they are shown again.
        int nCount = m_listStar.Count;
        for (int n = 0; n < nCount; n++)
        {
            RUITools.SetSprite(m_listStar[n], bExist ? "Icon_Star_Img" : "Icon_Star_Back");
        }
    }

    public ItemInfo GetItemInfo() { return m_ItemInfo; }
}
