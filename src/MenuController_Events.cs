using System;

/// <summary>
/// MenuItemSelectedEventArgs
///     Encapsulates the data being sent when a menu item is selected
/// </summary>
public class MenuItemSelectedEventArgs : EventArgs
{
    /// <summary>
    ///     Holds the menu item type that the user selected
    /// </summary>
    private MenuItemType _selectedMenuItem;

    public MenuItemSelectedEventArgs()
    {
    }

    public MenuItemType SelectedMenuItem
    {
        get { return _selectedMenuItem; }
        set { _selectedMenuItem = value; }
    }
}

/// <summary>
/// ScreenDismissedEventArgs
///     Encapsulates the data being sent when a Gui on the screen has been dismissed.
///     Used to send back a notification that back button was pressed for example
/// </summary>
public class ScreenDismissedEventArgs : EventArgs
{
    private ScreenType _dismissedScreen;

    public ScreenDismissedEventArgs()
    {
    }

    public ScreenType DismissedScreen
    {
        get { return _dismissedScreen; }
        set { _dismissedScreen = value; }
    }
}
