/*
 * Runs the ball shop submenu. In Start it builds sixteen two-slot swipe blocks covering ball IDs 0
 * to 31, marks the saved ball as selected, shows the star count and sets up the random-unlock
 * button. The profile manager holds ownership, stars and the selected index; the block visuals are
 * updated to match it after each change. Touching a purchased slot selects that ball. The unlock
 * button spends cRANDOM_BALL_COST stars on a random locked ball. A static instance set in Awake
 * gives product blocks access to prices, textures and cover colors.
 */
using UnityEngine;


public class clSubShop : clSubMenu
{
    //Model
    public clMenuPositionComponent pMainPivot;

    //Store products
    public TextMesh txtCurrency;

    public clSwipeControl swipeControl;
    public GameObject productPrefab;

    public Color colorDefaultCover;
    public Color colorSelectedCover;
    /// <summary>
    /// Indexed by product ID in clSWBStoreProduct, so the array needs an entry for each of IDs 0 to
    /// 31.
    /// </summary>
    public Texture2D[] ballTextures;


    //Unlock random
    public GameObject pUnlockRandomPivot;
    public Color colorUnlockDisabled;

    //internal references
    private clMenuColorFader pUnlockColorFader;
    private clMenuTouchComponent pUnlockTouchComponent;
    private SpriteRenderer pUnlockSpriteRenderer;

    /// <summary>
    /// Checked against the star count in EvaluateCanPurchaseRandom and subtracted in
    /// UnlockRandomBall.
    /// </summary>
    public const int cRANDOM_BALL_COST = 100;
    /// <summary>
    /// Pairs a product ID with its star price for GetCostForProductID.
    /// </summary>
    public struct stShopProductMetaData
    {
        public int productID;
        public int productCost;

        public stShopProductMetaData(int productId, int productCost)
        {
            this.productID = productId;
            this.productCost = productCost;
        }
    }

    public static stShopProductMetaData cBall000 = new stShopProductMetaData(0, 0);
    public static stShopProductMetaData cBall001 = new stShopProductMetaData(1, 25);
    public static stShopProductMetaData cBall002 = new stShopProductMetaData(2, 25);
    public static stShopProductMetaData cBall003 = new stShopProductMetaData(3, 25);
    public static stShopProductMetaData cBall004 = new stShopProductMetaData(4, 25);
    public static stShopProductMetaData cBall005 = new stShopProductMetaData(5, 25);
    public static stShopProductMetaData cBall006 = new stShopProductMetaData(6, 50);
    public static stShopProductMetaData cBall007 = new stShopProductMetaData(7, 50);
    public static stShopProductMetaData cBall008 = new stShopProductMetaData(8, 50);
    public static stShopProductMetaData cBall009 = new stShopProductMetaData(9, 50);
    public static stShopProductMetaData cBall010 = new stShopProductMetaData(10, 50);
    public static stShopProductMetaData cBall011 = new stShopProductMetaData(11, 100);
    public static stShopProductMetaData cBall012 = new stShopProductMetaData(12, 100);
    public static stShopProductMetaData cBall013 = new stShopProductMetaData(13, 100);
    public static stShopProductMetaData cBall014 = new stShopProductMetaData(14, 100);
    public static stShopProductMetaData cBall015 = new stShopProductMetaData(15, 100);
    public static stShopProductMetaData cBall016 = new stShopProductMetaData(16, 100);
    public static stShopProductMetaData cBall017 = new stShopProductMetaData(17, 100);
    public static stShopProductMetaData cBall018 = new stShopProductMetaData(18, 100);
    public static stShopProductMetaData cBall019 = new stShopProductMetaData(19, 100);
    public static stShopProductMetaData cBall020 = new stShopProductMetaData(20, 100);
    public static stShopProductMetaData cBall021 = new stShopProductMetaData(21, 100);
    public static stShopProductMetaData cBall022 = new stShopProductMetaData(22, 100);
    public static stShopProductMetaData cBall023 = new stShopProductMetaData(23, 100);
    public static stShopProductMetaData cBall024 = new stShopProductMetaData(24, 100);
    public static stShopProductMetaData cBall025 = new stShopProductMetaData(25, 100);
    public static stShopProductMetaData cBall026 = new stShopProductMetaData(26, 100);
    public static stShopProductMetaData cBall027 = new stShopProductMetaData(27, 100);
    public static stShopProductMetaData cBall028 = new stShopProductMetaData(28, 100);
    public static stShopProductMetaData cBall029 = new stShopProductMetaData(29, 100);
    public static stShopProductMetaData cBall030 = new stShopProductMetaData(30, 100);
    public static stShopProductMetaData cBall031 = new stShopProductMetaData(31, 500);

    /// <summary>
    /// Lookup table for prices. GetCostForProductID matches on each entry's productID field, not on
    /// its position, so the order of the entries does not affect results.
    /// </summary>
    public static stShopProductMetaData[] cCONSUMABLES = new stShopProductMetaData[]
    { 
        cBall000, cBall001, cBall002, cBall003, cBall004, cBall005, cBall006, cBall007, cBall008, cBall009,
        cBall010, cBall011, cBall012, cBall013, cBall014, cBall015, cBall016, cBall017, cBall018, cBall019,
        cBall020, cBall021, cBall022, cBall023, cBall024, cBall025, cBall026, cBall027, cBall028, cBall029,
        cBall030, cBall031
    };

    public static int GetCostForProductID(int productID)
    {
        // Linear search, first match wins: product 6 returns 50, product 31 returns 500. An
        // unknown ID is logged and priced 0.
        for (int i = 0; i < cCONSUMABLES.Length; ++i)
        {
            if (productID == cCONSUMABLES[i].productID)
            {
                return cCONSUMABLES[i].productCost;
            }
        }

        Debug.Log("ERROR: Attempt to get a product price for a product not found on the list");

        return 0;
    }

    /// <summary>
    /// Null until Awake runs; if several shops wake, the last one wins.
    /// </summary>
    private static clSubShop instance = null;

    void Awake()
    {
        instance = this;
    }

    public static clSubShop GetInstance()
    {
        return instance;
    }
    
    // Use this for initialization
    void Start()
    {
        // Blocks must exist before the selected ball can be marked and the view snapped to it.
        AddProducts();

        UpdatePlayerCurrency();
        
        // These components are cached before EvaluateCanPurchaseRandom, which uses them through
        // SetPurchaseRandomState.
        pUnlockColorFader = pUnlockRandomPivot.GetComponent<clMenuColorFader>();
        pUnlockTouchComponent = pUnlockRandomPivot.GetComponent<clMenuTouchComponent>();
        pUnlockSpriteRenderer = pUnlockRandomPivot.GetComponent<SpriteRenderer>();
        EvaluateCanPurchaseRandom();
    }

    void EvaluateCanPurchaseRandom()
    {
        // There are three outcomes. Enough stars with a ball still locked enables the button. Too
        // few stars, such as 80 against a cost of 100, leaves it visible but disabled. With no
        // locked ball left it is hidden.
        bool hasMoney = clGameRefs.pProfileManager.mGetShopStars() >= cRANDOM_BALL_COST;
        bool ballsAvailableForUnlock = clGameRefs.pProfileManager.mGetBallsAvailableForPurchase();

        if (hasMoney && ballsAvailableForUnlock)
        {
            SetPurchaseRandomState(true);
        }
        else
        {
            SetPurchaseRandomState(false);
        }

        if(!ballsAvailableForUnlock)
        {
            //hide the buy random option entirely
            pUnlockRandomPivot.SetActive(false);
        }
    }

    void SetPurchaseRandomState(bool theState)
    {
        // Enabling does not reset the sprite color that disabling set to colorUnlockDisabled.
        pUnlockColorFader.enabled = theState;
        pUnlockTouchComponent.SetInputEnabled(theState);

        if (!theState)
            pUnlockSpriteRenderer.color = colorUnlockDisabled;
    }

    void AddProducts()
    {
        // Each call adds a two-slot block pairing IDs 2k and 2k+1, from 0 and 1 up to 30 and 31;
        // only the last one is flagged as the last product.
        AddProduct(false, 0, 0, 1, false);
        AddProduct(false, 0, 2, 3, false);
        AddProduct(false, 0, 4, 5, false);
        AddProduct(false, 0, 6, 7, false);
        AddProduct(false, 0, 8, 9, false);
        AddProduct(false, 0, 10, 11, false);
        AddProduct(false, 0, 12, 13, false);
        AddProduct(false, 0, 14, 15, false);
        AddProduct(false, 0, 16, 17, false);
        AddProduct(false, 0, 18, 19, false);
        AddProduct(false, 0, 20, 21, false);
        AddProduct(false, 0, 22, 23, false);
        AddProduct(false, 0, 24, 25, false);
        AddProduct(false, 0, 26, 27, false);
        AddProduct(false, 0, 28, 29, false);
        AddProduct(false, 0, 30, 31, true);
        
        int theSelectedBall = clGameRefs.pProfileManager.mGetShopIndex();
        // The saved index equals the ID passed here, so no other slot is deselected; particles are
        // suppressed, and the index is saved again.
        SetSelectedProduct(theSelectedBall, true);

        // The category argument is used only in the lookup's error message.
        int theSelectedBallSwipeIndex = GetSwipeBlockIndexForProductID(theSelectedBall, 0);
        swipeControl.SnapToBlockIndex(theSelectedBallSwipeIndex);
    }

    public override void SpringInComponents()
    {
        pMainPivot.SpringToShowingPosition(0);
    }

    public override void SpringOutComponents()
    {
        pMainPivot.SpringToHiddenPosition(0f);
    }

    public override void RegisterObservers()
    {
        base.RegisterObservers();

        // Registers the same three names that the handler methods at the end of this class carry;
        // UnRegisterObservers removes each of them again.
        clNotificationCenter.AddObserver(this, "NTF_BACK_BTN_PRESSED");
        clNotificationCenter.AddObserver(this, "NTF_BLOCK_ITEM_TOUCH");
        clNotificationCenter.AddObserver(this, "NTF_UNLOCK_BTN");
    }

    public override void UnRegisterObservers()
    {
        base.UnRegisterObservers();

        clNotificationCenter.RemoveObserver(this, "NTF_BACK_BTN_PRESSED");
        clNotificationCenter.RemoveObserver(this, "NTF_BLOCK_ITEM_TOUCH");
        clNotificationCenter.RemoveObserver(this, "NTF_UNLOCK_BTN");
    }

    public void UpdatePlayerCurrency()
    {
        // Shown as "x" plus the count, for example "x250".
        txtCurrency.text = "x" + clGameRefs.pProfileManager.mGetShopStars();
    }

    private void UnlockRandomBall()
    {
        //in preparation to deselect the selected product to preserve ownership state integrity
        int selectedBall = clGameRefs.pProfileManager.mGetShopIndex();

        //update currency
        clProfileManagerDefs.stShop shopData = clGameRefs.pProfileManager.mGetShopData();
        // No bounds check: the button is only enabled when stars are at least the cost, so 250
        // stars become 150.
        shopData.pStars -= cRANDOM_BALL_COST;
        //get a random product
        int productID = clGameRefs.pProfileManager.mGetRandomBallForPurchase();
        shopData.pBall[productID] = true;
        shopData.pIndex = productID; //set it as selected product
        //save data
        clGameRefs.pProfileManager.mSetShopData(shopData);
        clGameRefs.pProfileManager.mSaveData();

        //update shop currency text
        UpdatePlayerCurrency();

        //Unlock.
        int theSwipeBlockIndex = GetSwipeBlockIndexForProductID(productID, 0);
        int theProductBlockIndex = GetStoreProductBlockIndex(theSwipeBlockIndex, productID);

        clSWBStoreProduct theStoreProduct = swipeControl.blocks[theSwipeBlockIndex] as clSWBStoreProduct;

        // The block is updated to match the profile: this slot is marked purchased, which loads
        // its texture and enables touch, and the selection moves from the old ball to the new one.
        theStoreProduct.SetPurchased(theProductBlockIndex, true);
        DeselectProduct(selectedBall);
        SetSelectedProduct(productID, true);
        swipeControl.SnapToBlockIndex(theSwipeBlockIndex);

        // May disable the button or hide it once nothing is affordable or left to unlock.
        EvaluateCanPurchaseRandom();

        //bounce back a success OK popup
        clGameRefs.pMenuManager.pScript.pPopupManager.RequestPopupOK(clPopupManager.POPUP_ID_UNLOCK_CHAR,
                        clLocStrings.cLST_POPUP_TITLE_CONGRATULATIONS[clGameData.pLocalization.pLanguageIdx],
                        string.Empty,
                        clLocStrings.cLST_POPUP_BTN_OK[clGameData.pLocalization.pLanguageIdx],
                        string.Empty
                        );
    }

    private void HandleProductBlockTouch(int swipeBlockIndex, int productID)
    {
        // Locked slots are ignored; a purchased slot is selected with particles and a sound.
        int productBlockIndex = GetStoreProductBlockIndex(swipeBlockIndex, productID);
        clSWBStoreProduct theStoreProduct = swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;
        
        //check if this item is already purchased
        if (theStoreProduct.blockItem[productBlockIndex].purchased == false)
        {
            return;
        }
        else
        {
            //setselectedproduct
            SetSelectedProduct(productID, false);

            clGameRefs.pSoundManager.mPlaySound(clGameDefs.cSOUND_SELECT_BALL);                
        }
    }

    //fires a particle system that 'fades in' on a specified positon
    protected void mFireParticle(string aParticle, Vector3 aPosition)
    {
        // An empty name spawns nothing; otherwise the prefab is loaded from cPREFAB_PARTICLE_PATH
        // plus the name and placed at aPosition under the playfield's particle folder.
        if (aParticle.Length > 0)
        {
            string lPath = clGameDefs.cPREFAB_PARTICLE_PATH + aParticle;
            GameObject lParticle = Instantiate(Resources.Load(lPath)) as GameObject;
            if (lParticle != null)
            {
                lParticle.name = aParticle;
                lParticle.transform.parent = clGameRefs.pPlayfield.pScript.mGetParentFolder(clGameDefs.cGAME_ELEMENT_PARTICLE);
                lParticle.transform.position = aPosition;
            }
        }
    }

    //Find the previous selected product and deselct it
    void DeselectProduct(int theProductID)
    {
        //Find the previous selected ball and deselect it
        int theSwipeBlockIndex = GetSwipeBlockIndexForProductID(theProductID, 0);
        // Both lookups log and return -1 when the ID is not found.
        int theProductBlockIndex = GetStoreProductBlockIndex(theSwipeBlockIndex, theProductID);

        clSWBStoreProduct theStoreProduct = swipeControl.blocks[theSwipeBlockIndex] as clSWBStoreProduct;
        theStoreProduct.SetSelected(theProductBlockIndex, false);
    }

    public void SetSelectedProduct(int theProductID, bool supressParticles)
    {
        //Deselect previous product
        int theSelectedProduct = clGameRefs.pProfileManager.mGetShopIndex();

        //check if this is the same as the previous selected item
        bool anotherOptionWasSelected = theSelectedProduct != theProductID;

        // Reselecting the current ball skips the deselect, so it stays highlighted, but materials,
        // saving and particles still run.
        if (anotherOptionWasSelected)
        {
            DeselectProduct(theSelectedProduct);
        }

        //Set the new selected product to selected
        int theSwipeBlockIndex = GetSwipeBlockIndexForProductID(theProductID, 0);
        int theProductBlockIndex = GetStoreProductBlockIndex(theSwipeBlockIndex, theProductID);
        clSWBStoreProduct theStoreProduct = swipeControl.blocks[theSwipeBlockIndex] as clSWBStoreProduct;
        theStoreProduct.SetSelected(theProductBlockIndex, true);
        
        // Applies the ball to the player, then stores and saves the index, so the choice survives
        // a restart.
        clGameRefs.pPlayer.pScript.mAssignMaterials(theProductID);
        clGameRefs.pProfileManager.mSetShopIndex(theProductID);
        clGameRefs.pProfileManager.mSaveData();

        if (!supressParticles)
        {
            //Play selection particle
            mFireParticle(clGameDefs.cPARTICLE_SELECT_BALL, theStoreProduct.blockItem[theProductBlockIndex].cover.transform.position);
        }
    }

    public clSwipeControlBlock AddProduct(bool isSingle, int productCategory, int productID_0, int productID_1, bool isLastProduct)
    {
        // Any failure is logged and returns null without adding a usable product.
        if (productPrefab == null)
        {
            Debug.Log("ERROR: product model prefab is null! maybe its not assigned.");
            return null;
        }
        //instantiate the product store block prefab
        GameObject obj = Instantiate(productPrefab);
        clSwipeControlBlock swBlock = obj.GetComponent<clSwipeControlBlock>();

        if(swBlock == null)
        {
            Debug.Log("ERROR: Unable to get swipe control block script from provided product prefab");
            return null;
        }

        // The block is appended before SetParameters, which receives swBlock.index as it stands
        // after the append.
        swipeControl.AppendCustomBlock(obj);

        clSWBStoreProduct theSWBStoreProduct = swBlock as clSWBStoreProduct;

        if(theSWBStoreProduct == null)
        {
            Debug.Log("ERROR: unable to typecast swipe control block to store product block");
            return null;
        }
        theSWBStoreProduct.SetParameters(swBlock.index, isSingle, productID_0, productID_1, isLastProduct);

        return swBlock;
    }

    //returns the index of the swipe block that contains the product id
    public int GetSwipeBlockIndexForProductID(int productID, int productCategory)
    {
        //loop through all swipe blocks to find the required product block

        foreach (clSWBStoreProduct swStoreBlock in swipeControl.blocks)
        {
            // Every block in swipeControl.blocks is treated as a clSWBStoreProduct. The first
            // block holding the ID wins, and its index field is returned; for example, ID 9 finds
            // the block holding 8 and 9. A miss logs and returns -1.
            if (swStoreBlock.isSingle)
            {
                //check if the product id matches
                if (swStoreBlock.blockItem[0].productID == productID)
                {
                    return swStoreBlock.index;                    
                }
            }
            else
            {
                //This is a multi block
                //loop through the product blocks to find the required one

                if (swStoreBlock.blockItem[0].productID == productID ||
                    swStoreBlock.blockItem[1].productID == productID)
                {
                    return swStoreBlock.index;
                }
            }            
        }

        Debug.Log("ERROR: Requested product with ID:" + productID + " and Category: " + productCategory + " was not found in the swipe control!");

        return -1;// -1 means unable to get the product block index from supplied swipeblock index and product ID
    }

    //returns the index of the product block that contains the product id
    public int GetStoreProductBlockIndex(int swipeBlockIndex, int productID)
    {
        clSWBStoreProduct theSWBStoreProduct = swipeControl.blocks[swipeBlockIndex] as clSWBStoreProduct;

        // Returns the slot (0 or 1) holding the ID. Single blocks check only slot 0, and a miss
        // logs and returns -1.
        if (theSWBStoreProduct.isSingle == false)
        {
            //find a matching entry in any of the product blocks
            if (theSWBStoreProduct.blockItem[0].productID == productID)
            {
                return 0;
            }
            else if (theSWBStoreProduct.blockItem[1].productID == productID)
            {
                return 1;
            }
        }
        else
        {
            //the swipeblock is a single block, the 1 product block is to be returned
            if (theSWBStoreProduct.blockItem[0].productID == productID)
            {
                return 0;
            }
        }

        Debug.Log("ERROR: Unable to get the Store product block index from supplied swipeblock index and product ID");
        return -1;
    }
    //
    //Notifications
    //
    public void NTF_BACK_BTN_PRESSED()
    {
        // Returns to the main menu.
        clMenuManager.GetInstance().RequestMenuIndex(clMenuManager.SUB_IDX_MAIN_MENU); //back button was pressed, return to the main menu
    }
    //Store
    public void NTF_BLOCK_ITEM_TOUCH(clNotification n)
    {
        // Both values arrive as strings; int.Parse throws FormatException if either is not a
        // number.
        int productID = int.Parse((string)n.pData[clMenuTouchComponent.HASHTABLE_STR]);
        int swipeControlIndex = int.Parse((string)n.pData[clMenuTouchComponent.HASHTABLE_STR2]);
        HandleProductBlockTouch(swipeControlIndex, productID);
    }

    public void NTF_UNLOCK_BTN()
    {
        // The button is switched off first, and the closing EvaluateCanPurchaseRandom in
        // UnlockRandomBall decides whether it comes back on.
        SetPurchaseRandomState(false);
        UnlockRandomBall();
    }
}
