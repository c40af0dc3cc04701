/*
 * Pause submenu. Start sets the localized title, springing in and out moves the main pivot and
 * adds or removes the shadow, and button notifications registered by name lead to handlers that
 * clear the menu and then pass the choice to the game manager.
 */
using UnityEngine;

public class clSubPause : clSubMenu 
{
	public clMenuPositionComponent pMainPivot;
	
	public TextMesh txtLocTitle;
	
	//----------
	

	//-------
	
	public void Start()
	{
		// The title is taken from the localized table at the current language index.
		txtLocTitle.text = clLocStrings.cLST_SUB_PAUSE_TITLE[clGameData.pLocalization.pLanguageIdx];
	}

	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition();
		
		AttachShadow();
	}

	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition();
		
		RemoveShadow();
	}

	/// <summary>
	/// Calls the base registration first; each name added here is removed in UnRegisterObservers,
	/// which keeps the two lists paired.
	/// </summary>
	public override void RegisterObservers()
	{
		base.RegisterObservers();
		
		clNotificationCenter.AddObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.AddObserver(this, "NTF_RETRY_BTN");
		clNotificationCenter.AddObserver(this, "NTF_LEVEL_SELECT_BTN");
		clNotificationCenter.AddObserver(this, "NTF_CONTINUE_BTN");
	}

	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		
		clNotificationCenter.RemoveObserver(this, "NTF_GO_MENU_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_RETRY_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_LEVEL_SELECT_BTN");
		clNotificationCenter.RemoveObserver(this, "NTF_CONTINUE_BTN");
	}
	
	//--------
	
	public void NTF_GO_MENU_BTN()
	{
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		
		clGameRefs.pGameManager.mEventBtMenu();
	}
	
	public void NTF_RETRY_BTN()
	{
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		
		clGameRefs.pGameManager.mEventBtRetry();
	}
	
	public void NTF_CONTINUE_BTN()
	{
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		
		clGameRefs.pGameManager.mEventBtContinue();
	}
}
