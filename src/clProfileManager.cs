/*
 * Keeps the player's profile (tutorial flag, preferences, score, shop ownership and stars,
 * ad-removal flag, review-prompt state) in one in-memory clData object and mirrors it to a binary
 * file under the application save path. Awake builds the path and either loads the file or, when
 * none exists, writes the defaults so later runs find one. All getters and setters work on that
 * shared object. The preference setters and the rate calls write the file at once, while the
 * tutorial, score, shop and no-ads setters change memory only and need a later mSaveData call.
 * mLoadData and mSaveData must handle the same fields in the same order.
 */
using UnityEngine;
using System;
using System.IO;

public class clProfileManager : MonoBehaviour
{
    //Application preferences

    
    const int cRATE_AT_RUN_A = 10;
    const int cRATE_AT_RUN_B = 20;

    private string pFilePath;
    /// <summary>
    /// Single in-memory copy of the profile; every accessor below reads or writes it, and mSaveData
    /// writes it out exactly as it stands.
    /// </summary>
    private clProfileManagerDefs.clData pData;
    [HideInInspector]
    public bool pDataExists;

    void Awake()
    {
        pData = new clProfileManagerDefs.clData();

        // Must be set before mInitiate, which uses it for the existence check, the load and the
        // save.
        pFilePath = clAuxFunctions.mGetApplicationSavePath() + clProfileManagerDefs.cDATA_FILENAME;

        mInitiate();
    }
    void mInitiate()
    {
        pDataExists = File.Exists(pFilePath);

        if(pDataExists)
        {
            mLoadData();
        }
        else
        {
            // No file yet, so the defaults from the fresh clData are written out.
            mSaveData();
        }
    }
    //
    //Profile file I/O
    //
    public bool mLoadData()
    {
        // Becomes true only after every field has been read. A missing or short file makes a read
        // throw; the exception is logged and false is returned, but the fields read before the
        // failure already hold the file's values. The reads use 7 Int32 values at 4 bytes each and
        // 8 single-byte bools, plus one byte per ball flag, so a complete file is 36 +
        // cNUMBER_BALLS bytes.
        bool result = false;

        try
        {
            using FileStream fileStream = new FileStream(pFilePath, FileMode.Open);
            BinaryReader dataReader = new BinaryReader(fileStream);

            if (dataReader != null)
            {
                //General
                pData.pVersion = dataReader.ReadInt32();
                
                //Tutorial
                pData.pTutorial = dataReader.ReadBoolean();
                
                //Prefs
                pData.pPrefs.pFX = dataReader.ReadBoolean();                
                pData.pPrefs.pLanguage = dataReader.ReadInt32();
                pData.pPrefs.pBanners = dataReader.ReadBoolean();
                pData.pPrefs.pInterstitials = dataReader.ReadBoolean();
                pData.pPrefs.pRewardVideos = dataReader.ReadBoolean();

                //Score
                pData.pScore.pPrevious = dataReader.ReadInt32();
                pData.pScore.pCurrent = dataReader.ReadInt32();
                
                //Shop
                pData.pShop.pStars = dataReader.ReadInt32();
                pData.pShop.pIndex = dataReader.ReadInt32();
                // Reads exactly cNUMBER_BALLS flags, so changing that constant shifts every field
                // after this point for files written with the old value.
                for(int i = 0; i < clGameDefs.cNUMBER_BALLS; i++)
                {
                    pData.pShop.pBall[i] = dataReader.ReadBoolean();
                }
                               
                //Misc
                pData.pStore.pNoAds = dataReader.ReadBoolean();

                //Review request
                pData.pRate.pEnabled = dataReader.ReadBoolean();
                pData.pRate.pReview = dataReader.ReadBoolean();
                pData.pRate.pCount = dataReader.ReadInt32();

                result = true;
            }

            // If a read throws, the using declaration still closes the file.
            dataReader.Close();
            fileStream.Close();
        }
        catch (Exception ex)
        {
            Debug.Log("clProfileManager::mLoadData -> Exception: " + ex.ToString());
        }

        return result;
    }
    public bool mSaveData()
    {
        // Writes fields in the same order mLoadData reads them; a field added, removed or moved
        // here has to change there too. FileMode.Create replaces any existing content. Any
        // exception is logged and the method returns false.
        bool result = false;

        try
        {
            using FileStream fileStream = new FileStream(pFilePath, FileMode.Create);
            BinaryWriter dataWriter = new BinaryWriter(fileStream);

            //General
            dataWriter.Write(pData.pVersion);            

            //Tutorial
            dataWriter.Write(pData.pTutorial);

            //Prefs
            dataWriter.Write(pData.pPrefs.pFX);            
            dataWriter.Write(pData.pPrefs.pLanguage);
            dataWriter.Write(pData.pPrefs.pBanners);
            dataWriter.Write(pData.pPrefs.pInterstitials);
            dataWriter.Write(pData.pPrefs.pRewardVideos);            

            //Score
            dataWriter.Write(pData.pScore.pPrevious);
            dataWriter.Write(pData.pScore.pCurrent);            

            //Shop
            dataWriter.Write(pData.pShop.pStars);
            dataWriter.Write(pData.pShop.pIndex);
            for (int i = 0; i < clGameDefs.cNUMBER_BALLS; i++)
            {
                dataWriter.Write(pData.pShop.pBall[i]);
            }            

            //Misc
            dataWriter.Write(pData.pStore.pNoAds);
            
            //Review request
            dataWriter.Write(pData.pRate.pEnabled);
            dataWriter.Write(pData.pRate.pReview);
            dataWriter.Write(pData.pRate.pCount);

            // Closing the writer flushes its buffer before success is reported.
            dataWriter.Close();
            fileStream.Close();

            result = true;
        }
        catch (Exception ex)
        {
            Debug.Log("clProfileManager::mSaveData -> Exception: " + ex.ToString());
        }

        return result;
    }

    //
    //Tutorial
    //
    public void mSetTutorial(bool aEnabled)
    {
        // Memory only; persisted by the next mSaveData.
        pData.pTutorial = aEnabled;
    }
    public bool mGetTutorial()
    {
        return pData.pTutorial;
    }

    //
    //Preferences
    //
    public void mSetPrefsFX()
    {
        // This overload flips the flag (true becomes false and the other way round), then saves.
        pData.pPrefs.pFX = !pData.pPrefs.pFX;

        mSaveData();
    }
    public void mSetPrefsFX(bool aEnabled)
    {
        pData.pPrefs.pFX = aEnabled;
        
        mSaveData();
    }
    public bool mGetPrefsFX()
    {
        return pData.pPrefs.pFX;
    }
    //
    public void mSetPrefsLanguage(int aIdx)
    {
        pData.pPrefs.pLanguage = aIdx;

        mSaveData();
    }
    public int mGetPrefsLanguage()
    {
        return pData.pPrefs.pLanguage;
    }
    //
    public void mSetPrefsADs(bool aBanners, bool aInterstitials, bool aRewardVideos)
    {
        // All three ad flags are set together and stored in one write.
        pData.pPrefs.pBanners = aBanners;
        pData.pPrefs.pInterstitials = aInterstitials;
        pData.pPrefs.pRewardVideos = aRewardVideos;

        mSaveData();
    }
    public bool mGetPrefsBanners()
    {
        return pData.pPrefs.pBanners;
    }
    public bool mGetPrefsInterstitials()
    {
        return pData.pPrefs.pInterstitials;
    }
    public bool mGetPrefsRewardVideos()
    {
        return pData.pPrefs.pRewardVideos;
    }

    //
    //Score
    //
    public void mSetTotalScore(int aValue, ref bool aBest)
    {
        // Only a strictly higher value counts. With current 120 and value 150, previous becomes
        // 120, current 150 and aBest true; a value of 120 or 90 leaves both fields alone and sets
        // aBest false. Not saved here.
        if (pData.pScore.pCurrent < aValue)
        {
            //new highscore, store previous
            pData.pScore.pPrevious = pData.pScore.pCurrent;

            pData.pScore.pCurrent = aValue;

            aBest = true;
        }
        else
        {
            aBest = false;
        }
    }
    public void mSetTotalScore()
    {
        // Copies current into previous so both match. For example, previous 80 and current 150
        // become 150 and 150. Not saved here.
        pData.pScore.pPrevious = pData.pScore.pCurrent;
    }
    public void mGetTotalScore(ref int aPrevious, ref int aCurrent)
    {
        aPrevious = pData.pScore.pPrevious;
        aCurrent = pData.pScore.pCurrent;
    }
    public int mGetTotalScore()
    {
        return pData.pScore.pCurrent;
    }
    
    //
    //Shop
    //
    public clProfileManagerDefs.stShop mGetShopData()
    {
        // The result shares its ball array with the profile, so changes made to that array apply
        // before mSetShopData is called.
        return pData.pShop;
    }

    /// <summary>
    /// returns true if there is at least one ball left to be unlocked
    /// </summary>
    public bool mGetBallsAvailableForPurchase()
    {
        // Stops at the first locked (false) flag; false only when all cNUMBER_BALLS flags are
        // true.
        for(int i = 0; i < clGameDefs.cNUMBER_BALLS; ++i)
        {
            if(pData.pShop.pBall[i] == false)
            {
                return true; //there are still balls left to be unlocked              
            }
        }

        return false;
    }

    public int mGetRandomBallForPurchase()
    {
        // Collects the indices of locked balls and picks one at random. Random.Range with int
        // bounds excludes the upper bound, so locked balls {3, 7, 12} give a list index of 0 to 2
        // and a result of 3, 7 or 12.
        System.Collections.Generic.List<int> availableBallIDS = new System.Collections.Generic.List<int>();

        //get a list of all available balls
        for(int i = 0; i < clGameDefs.cNUMBER_BALLS; ++i)
        {
            if(pData.pShop.pBall[i] == false)
            {
                availableBallIDS.Add(i);
            }
        }

        // Returns 0 here, which is also a real ball index, so the result alone cannot show the
        // empty case. clSubShop only offers the unlock while mGetBallsAvailableForPurchase is
        // true.
        if (availableBallIDS.Count <= 0)
        {
            Debug.Log("ERROR: There are no more balls available for unlock!");
            return 0;
        }

        //select ane entry at random
        int _result = availableBallIDS[UnityEngine.Random.Range(0, availableBallIDS.Count)];

        //clean up
        availableBallIDS = null;

        //return result
        return _result;
    }

    public void mSetShopData(clProfileManagerDefs.stShop aData)
    {
        // Copies stars, index and each of the cNUMBER_BALLS flags into the profile, so aData.pBall
        // needs at least that many entries. Not saved here.
        pData.pShop.pStars = aData.pStars;
        pData.pShop.pIndex = aData.pIndex;

        for(int i = 0; i < clGameDefs.cNUMBER_BALLS; i++)
        {
            pData.pShop.pBall[i] = aData.pBall[i];
        }
    }

    /// <summary>
    /// Checks the purchase state of a ball.
    /// </summary>
    public bool mGetShopBallPurchaseState(int aID)
    {
        // aID must be a valid index into pBall, or an IndexOutOfRangeException is thrown.
        return pData.pShop.pBall[aID];
    }

    public int mGetShopIndex()
    {
        return pData.pShop.pIndex;
    }
    public void mSetShopIndex(int aValue)
    {
        pData.pShop.pIndex = aValue;
    }

    public int mGetShopStars()
    {
        return pData.pShop.pStars;
    }
    public void mAddShopStars(int aValue)
    {
        // No upper bound and no save here.
        pData.pShop.pStars +=  aValue;
    }
    public void mSetShopStars(int aValue)
    {
        pData.pShop.pStars = aValue;
    }
    public void mDecShopStars(int aValue)
    {
        // Clamps at zero: 30 stars minus 50 gives -20, which becomes 0.
        pData.pShop.pStars -= aValue;

        if(pData.pShop.pStars<0)
        {
            pData.pShop.pStars=0;
        }
    }

    //
    //Rate
    //
    public void mSetRate(int aAction)
    {
        // 0 changes no flag but still saves. 1 turns the prompt off and marks it reviewed. 2 only
        // turns it off. Any other value just saves.
        switch(aAction)
        {
            case 0:     //store
            {
                break;
            }
            case 1:     //review
            {
                pData.pRate.pEnabled = false;
				pData.pRate.pReview = true; //reviewed / dont show again
                break;
            }
            case 2:     //cancel
            {
                pData.pRate.pEnabled = false;   //dont show again
                break;
            }
        }

        mSaveData();
    }
    public bool mGetRate()
    {
        // The count advances only while the prompt is enabled and active, and each step is saved
        // at once. For example, going from 9 to 10 returns true and clears pActive, 19 to 20 does
        // the same, and reaching 21 disables the prompt and saves again. mSaveData and mLoadData
        // never touch pActive, so its value lives only in memory.
        if(pData.pRate.pEnabled && pData.pRate.pActive)
        {
            pData.pRate.pCount++;

            mSaveData();
            if( pData.pRate.pCount == cRATE_AT_RUN_A || pData.pRate.pCount == cRATE_AT_RUN_B )
            {
                pData.pRate.pActive = false;
                return true;
            }
            else if (pData.pRate.pCount > cRATE_AT_RUN_B )
            {
                pData.pRate.pEnabled = false;
                mSaveData();
            }
        }
        return false;
    }
    public bool mGetRateReview()
    {
        return pData.pRate.pReview;
    }

    //
    //Premium
    //
    public void mSetNoAds()
    {
        // Memory only; needs mSaveData to persist.
        pData.pStore.pNoAds = true;
    }
    
	public bool mGetNoAds()
	{
		return pData.pStore.pNoAds;
	}


}
