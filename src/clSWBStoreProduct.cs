/*
 * One swipe-control block of the shop, showing one or two ball slots. SetParameters fills each
 * slot from the profile's ownership flag and clSubShop's price table, then switches between
 * purchased and locked visuals; single blocks hide their second slot. Ball textures are reapplied
 * from clSubShop's texture array whenever the block is enabled, and when the application pauses or
 * resumes.
 */
using UnityEngine;

public class clSWBStoreProduct : clSwipeControlBlock
{
    //General
	public bool isSingle; //is block a single block or double block
    public bool isLastProduct;
    public clBlockItem[] blockItem;
	
	/// <summary>
	/// For a single block only slot 0 is configured. Slot 1 keeps its serialized values, with both
	/// pivots hidden and touch off, and the lookups in clSubShop check only slot 0 of single
	/// blocks.
	/// </summary>
	public void SetParameters(int aSwipeblockIndex, bool aIsSingle, int aProductID_0, int aProductID_1, bool aIsLastProduct) 
    {
        isSingle = aIsSingle;
        SetBlockParameters(aSwipeblockIndex, 0, aProductID_0);

        if (!isSingle )
        {
            SetBlockParameters(aSwipeblockIndex, 1, aProductID_1);
        }
        else
        {
            blockItem[1].notPurchasedPivot.SetActive(false);
            blockItem[1].purchasedPivot.SetActive(false);
            blockItem[1].touchComponent.SetInputEnabled(false);
        }

        isLastProduct = aIsLastProduct;
    }

    private void SetBlockParameters(int aSwipeblockIndex, int aProductBlockIndex, int aProductID)
    {
        blockItem[aProductBlockIndex].swipeBlockIndex = aSwipeblockIndex;
        blockItem[aProductBlockIndex].productID = aProductID;
        // Ownership is read once at setup; after that the slot changes only through SetPurchased.
        blockItem[aProductBlockIndex].purchased = clGameRefs.pProfileManager.mGetShopBallPurchaseState(aProductID); 
        blockItem[aProductBlockIndex].selected = false;
        // Both IDs are stored as decimal strings, so product 7 in block 3 gives "7" and "3".
        blockItem[aProductBlockIndex].touchComponent.touchNotificationHash = aProductID.ToString();
        blockItem[aProductBlockIndex].touchComponent.touchNotificationHash2 = aSwipeblockIndex.ToString();

        if(blockItem[aProductBlockIndex].purchased)
            SetPurchased(aProductBlockIndex, true);
        else
        {
            SetPurchased(aProductBlockIndex, false);

            // The price is shown only on locked slots; purchased slots leave the cost text
            // unchanged.
            blockItem[aProductBlockIndex].txtCost.text = clSubShop.GetCostForProductID(aProductID).ToString();
        }
    }

    public void OnEnable()
    {
        //reload textures here
        if(blockItem[0].purchased)
        {
            LoadBallTextureIntoProduct(0);
        }

        if(!isSingle)
        {
            if(blockItem[1].purchased)
            {
                LoadBallTextureIntoProduct(1);
            }
        }
    }

    private void OnApplicationPause(bool pauseStatus) 
    {
        Debug.Log("onappplicationPause texture reassign");
        // Called on both pause (true) and resume (false), and both reapply the textures.
        OnEnable();
    }
    
    private void LoadBallTextureIntoProduct(int aProductBlockIndex)
    {
        clSubShop subShop = clSubShop.GetInstance();

        // productID indexes ballTextures directly, so the array needs an entry for every product
        // ID in use, which is 0 to 31 for the blocks clSubShop adds.
        Texture2D ballTexture = subShop.ballTextures[blockItem[aProductBlockIndex].productID];

		if(ballTexture != null)
		{
        	clAuxFunctions.mSetTextureOnSpriteRenderer(subShop.ballTextures[blockItem[aProductBlockIndex].productID], ref blockItem[aProductBlockIndex].ballTexture);
        }
		else
		{
			Debug.Log("ERROR: Unable to load texture for product id: " + blockItem[aProductBlockIndex].productID);
		}
    }

    public void SetSelected(int idx, bool state)
    {
        // Selection changes only the cover color and this flag; the profile's selected index is
        // handled by clSubShop.
        blockItem[idx].selected = state;

        if (state)
        {
            blockItem[idx].cover.color = clSubShop.GetInstance().colorSelectedCover;
        }
        else
        {
            blockItem[idx].cover.color = clSubShop.GetInstance().colorDefaultCover;
        }
    }

    public void SetPurchased(int idx, bool state)
    {
        //reassign texture
        if (state)
        {
            blockItem[idx].purchasedPivot.SetActive(true);
            blockItem[idx].notPurchasedPivot.SetActive(false);
            blockItem[idx].purchased = true;

			// Only purchased slots accept touch; the locked branch below switches it off.
			blockItem[idx].touchComponent.SetInputEnabled(true);
            
			//reassign ball texture to the serialized one since there is a potential that its corrupted
            LoadBallTextureIntoProduct(idx);
        }
        else
        {
            blockItem[idx].purchasedPivot.SetActive(false);
            blockItem[idx].notPurchasedPivot.SetActive(true);
            blockItem[idx].purchased = false;
            blockItem[idx].touchComponent.SetInputEnabled(false);
        }
    }

    /// <summary>
    /// Serializable, so each slot's references can be assigned in the Inspector through blockItem.
    /// </summary>
    [System.Serializable]
    public class clBlockItem
    {
        public int swipeBlockIndex;
        public int productID;
        public bool purchased;
        public bool selected;
        public TextMesh txtCost;
        public SpriteRenderer cover;
        public SpriteRenderer ballTexture;
        public GameObject notPurchasedPivot;
        public GameObject purchasedPivot;
        public clMenuTouchComponent touchComponent;
    }
	// Use this for initialization
	void Start () {
	
	}
}
