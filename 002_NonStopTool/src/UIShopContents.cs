/*
 * One shop category block: a coloured title and a grid of items held by UIShopItemList. SetInfo
 * picks the title colour and name for the category, AddShopItem appends an item and grows the
 * background and its BoxCollider to fit the rows, and DelShopItem removes one and lays out the
 * rest again. The running X/Y layout offsets live in this object and go by ref to the item list,
 * which advances them; InitRePos sets them back to zero for a fresh layout.
 */
using UnityEngine;
using static nonstopCommon.CommDefine;
using nonstopCommon.Data;

public class UIShopContents : UIListItemBase 
{
	//UI	>>>>>>>>>>>>>>>>>>>>>>>	
	public UISprite         m_spriteTitleL;
    public UISprite         m_spriteTitleR;
    public UILabel          m_labelTitleName;

    public UISprite         m_spriteBG;
    public BoxCollider      m_boxCollider;
    public UIShopItemList   m_listShopItem;
	//UI	<<<<<<<<<<<<<<<<<<<<<<<
    
    //Events	>>>>>>>>>>>>>>>>>>>>>>>
    private NonStopEventListenerShopItemDataIntParam OnShopItemBuyEvent;
    //Events	<<<<<<<<<<<<<<<<<<<<<<<
    SHOP_CATEGORY_TYPE m_eShopCategoryType;

    //Initialize    ==========================================================
    public void Init(NonStopEventListenerShopItemDataIntParam buyEvent)
    {
        OnShopItemBuyEvent  = buyEvent;
    }

    //Set Info      ==========================================================
    //정보 셋팅 ==============================================================
    private float m_fPosGab_X = 0.0f;
    private float m_fPosGab_Y = 0.0f;
    public void SetInfo(SHOP_CATEGORY_TYPE eCategoryType, PlayerGameInfo playerGameInfo)
    {
        m_eShopCategoryType = eCategoryType;

        // Red is the title for every category other than gem (purple) and ads (blue).
        string strImageName = "Title_Back_Red";
        if (eCategoryType == SHOP_CATEGORY_TYPE.SCT_Gem)
            strImageName = "Title_Back_Purple" ;
        else if(eCategoryType == SHOP_CATEGORY_TYPE.SCT_ADS )
            strImageName = "Title_Back_Blue" ;

        RUITools.SetSprite( m_spriteTitleL, strImageName, false );
        RUITools.SetSprite( m_spriteTitleR, strImageName, false );
        RUITools.SetLabelText(m_labelTitleName, UIFuntion.GetShopCategoryType(eCategoryType));
    }
	
	public void AddShopItem(rtDataShop shopItemData, stProduct productData)
	{
		m_listShopItem.UpdateList(shopItemData, productData, ref m_fPosGab_X, ref m_fPosGab_Y, OnShopItemBuyEvent);

        // Counts rows beyond the first: with 3 columns, 1-3 items give 0 and 4-6 give 1; integer
        // division truncates, so only an empty one-column list gives -1, which the clamp turns
        // into 0.
        int rows = ((m_listShopItem.GetItemCount() - 1) / m_listShopItem.m_nHorizontalCount);
        if (rows < 0)
            rows = 0;

        // set sprite height
        m_spriteBG.height = m_listShopItem.m_nItemHeight + 30 + (rows * m_listShopItem.m_nItemHeight);
        // set box collider size
        Vector3 boundingBox = m_boxCollider.size;
        boundingBox.y = m_spriteBG.height + 44;
        m_boxCollider.size = boundingBox;
        // set box collider center
        Vector3 boxCenter = Vector3.zero;
        // The center is rebuilt from zero each call and moved down by half the extra rows' height,
        // e.g. -50 for one extra row of 100, so the collider grows downward.
        float fOffset = rows * m_listShopItem.m_nItemHeight * 0.5f;
        boxCenter.y -= fOffset;
        m_boxCollider.center = boxCenter;
	}
	
	public void DelShopItem(rtDataShop shopItemData)
	{
		m_listShopItem.DelShopItem(shopItemData);
		// The remaining items are laid out again from the current offsets, not from zero.
		UpdatePosition();
	}
	
	public void UpdatePosition()
	{
		m_listShopItem.RePosition(ref m_fPosGab_X, ref m_fPosGab_Y);
	}

    public void CheckNeedAcountLevel(int nLevel)
    {
        m_listShopItem.CheckNeedAcountLevel(nLevel);
    }

    public int GetActiveShopItemCount()
    {
        return m_listShopItem.GetActiveShopItemCount();
    }

	public void InitRePos( )
	{
		m_fPosGab_X = 0.0f;
		m_fPosGab_Y = 0.0f;
	}
	
	public float GetPosGabY()
	{
		return m_fPosGab_Y;
	}

}
