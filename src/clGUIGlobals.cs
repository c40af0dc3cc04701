/// <summary>
/// Indexes of the popup types that the menus request, pointing at clPopupManager's definitions.
/// </summary>
public class clGUIGlobals
{
    public class POPUP_IDX
    {
        public const int POPUP_IDX_TAPTOPLAY   = clPopupManager.POPUP_ID_OK_A;
        public const int POPUP_IDX_IN_PURCHASE = clPopupManager.POPUP_ID_NO_BUTTONS_SPINNER;
    }
}
