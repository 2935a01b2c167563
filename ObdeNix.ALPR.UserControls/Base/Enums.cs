/*
 * Choices shared by the client: the grid divisions, the two view modes and the menu permissions a
 * user can hold.
 */
namespace ObdeNix.ALPR.UserControls.Base
{
    public enum DIVISION_ENUM
    {
        D1X1,
        D2X2,
        D3X3,
        D4X4,
        Custom
    }

    public enum VIEW_MODE_ENUM
    {
        ALPR,
        Playback
    }

    public enum USER_PERMISSION_ENUM
    {
        History_ApplicationMenu,
        Settings_ApplicationMenu
    }
}
