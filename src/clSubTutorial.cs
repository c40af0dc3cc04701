/*
 * Tutorial submenu. It fills five text meshes with localized instruction lines at Start, moves its
 * main pivot in and out without a shadow, and on the go-game button notification clears the menu
 * and starts the game.
 */
using UnityEngine;

public class clSubTutorial : clSubMenu 
{
	public clMenuPositionComponent pMainPivot;
	
	public TextMesh txtLocTapAndHold;
	public TextMesh txtLocAnywhere;
	public TextMesh txtLocToSlowDown;
	public TextMesh txtLocRelease;
	public TextMesh txtLocToGoFast;

	void Start()
	{
		//--------
		txtLocTapAndHold.text = clLocStrings.cLST_TUTORIAL_TAP_AND_HOLD[clGameData.pLocalization.pLanguageIdx];
		txtLocAnywhere.text = clLocStrings.cLST_TUTORIAL_ANYWHERE[clGameData.pLocalization.pLanguageIdx];
		txtLocToSlowDown.text = clLocStrings.cLST_TUTORIAL_TO_SLOW_DOWN[clGameData.pLocalization.pLanguageIdx];
		txtLocRelease.text = clLocStrings.cLST_TUTORIAL_RELEASE[clGameData.pLocalization.pLanguageIdx];
		txtLocToGoFast.text = clLocStrings.cLST_TUTORIAL_TO_GO_FAST[clGameData.pLocalization.pLanguageIdx];
		//-------
	}

	public override void SpringInComponents()
	{
		pMainPivot.SpringToShowingPosition();
	}

	public override void SpringOutComponents()
	{
		pMainPivot.SpringToHiddenPosition();
	}

	public override void RegisterObservers()
	{
		base.RegisterObservers();
		
		clNotificationCenter.AddObserver(this, "NTF_GO_GAME_BTN");
	}

	public override void UnRegisterObservers()
	{
		base.UnRegisterObservers();
		
		clNotificationCenter.RemoveObserver(this, "NTF_GO_GAME_BTN");
	}
	
	//----------
	
	public void NTF_GO_GAME_BTN()
	{
		// Clears the menu before asking the game manager to start the game.
		clGameRefs.pMenuManager.pScript.RequestClearMenu();
		
		clGameRefs.pGameManager.mStartGame();
	}
}
