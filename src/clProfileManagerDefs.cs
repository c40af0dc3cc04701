/*
 * Defines the saved profile layout and its defaults. clData bundles a version, a tutorial flag and
 * value-type groups for preferences, score, shop, store and rating, and its constructor fills in a
 * new profile's starting values. cDATA_VERSION is stamped into each new clData, and cDATA_FILENAME
 * names the data file.
 */
using UnityEngine;
using System;

public class clProfileManagerDefs
{
		public const int cDATA_VERSION 		= 1;
		public const string cDATA_FILENAME 	= "profiles.dat";

		// ---------------------------------------------
		// DATAS -------------------------------------
		// ---------------------------------------------
		public class clData
		{
			public int 			pVersion;
			public bool 		pTutorial;
			public stPrefs 		pPrefs;
			public stScore 		pScore;
			public stShop 		pShop;
			public stRate		pRate;
			public stStore		pStore;
			
			public clData()
			{
				// VERSION
				pVersion = cDATA_VERSION;

				// TUTORIAL
				pTutorial		= true;

				// PREFS
				pPrefs.pFX	= true;
				pPrefs.pLanguage = 0; // ENGLISH
				pPrefs.pBanners = true;
				pPrefs.pInterstitials = true;
				pPrefs.pRewardVideos = true;
				
				// SCORE
				pScore.pPrevious 	= 0;
				pScore.pCurrent		= 0;
				
				// SHOP
				pShop.pStars		= 0;
				pShop.pIndex		= 0;
				// The ownership array is sized by clGameDefs.cNUMBER_BALLS, which must be at least
				// 1 or the next line throws. Only index 0 starts owned, matching pIndex 0, so a
				// new profile owns exactly one ball.
				pShop.pBall		= new bool[clGameDefs.cNUMBER_BALLS];
				pShop.pBall[0]		= true;

				// STORE
				pStore.pNoAds		= false;
				
				// RATE
				pRate.pEnabled		= true;
				pRate.pActive		= true;
				pRate.pReview		= false;
				pRate.pCount		= 0;
			}
		}
		
		// PROPERTIES
		public struct stProperties
		{
			public int pScore;
		}
		
		// PREFS
		public struct stPrefs
		{
			public bool pFX;
			public int pLanguage;
			public bool pBanners;
			public bool pInterstitials;
			public bool pRewardVideos;
		}
		
		// RATE
		public struct stRate
		{
			public bool pEnabled;
			public bool pActive;
			public bool pReview;
			
			public int pCount;			
		}

		// SCORE
		public struct stScore
		{
			public int pPrevious;
			public int pCurrent;
		}
		
		// SHOP
		public struct stShop
		{
			public int pStars;
			public int pIndex;
			public Boolean[] pBall;
		}
	
		// STORE
		public struct stStore
		{
			public bool pNoAds;
		}
}
