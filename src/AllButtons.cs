/*
 * Lists button identifiers grouped by the screen or popup they belong to, most with that screen
 * named in a suffix. Each value is its position from 0, so CenterButton is 43, and inserting a
 * member anywhere shifts every later value. Code that stores or compares these as integers depends
 * on that order.
 */
using UnityEngine;

public enum AllButtons
{
    PlayButton_TitleScreen,
    BackButton_TitleScreen,
    SettingsButton_TitleScreen,

    MenuButton_InGameInterface, 
    UpButton_InGameInterface, 
    DownButton_InGameInterface, 
    LeftButton_InGameInterface, 
    RightButton_InGameInterface, 

    NoButton_ExitConfirmationPopup,
    YesButton_ExitConfirmationPopup, 

    ResumeButton_InGameMenuPopup,
    MenuButton_InGameMenuPopup,
    RestartButton_InGameMenuPopup,
    Sound_Button_InGameMenuPopup,
    Music_Button_InGameMenuPopup,    
    
    NextLevelButton_LevelCompleted,
    MenuButton_LevelCompleted,
    ShareLevelButton_LevelCompleted,

    SoundButton_SettingsPopup,
    MusicButton_SettingsPopup,
    LanguageButton_SettingsPopup,
    CloseButton_SettingsPopup,

    /// <summary>
    /// Members from here on mostly carry no screen suffix.
    /// </summary>
    SpinTheWheelButton,
    UpgradesButton,

    Options,
    Exit,
    Music,
    Sound,
    FacebookButton,
    AchievementsButton,

    CloseButton_Shop,

    CloseButton_MissionPanel,
    StartButton_MissionPanel,
    BackButton,
    ContinueButton_EndScreen,
    EndGame_OutOfMoves,
    ExtraMoves_Button,
    CloseButton_MissingCrystals,
    YesButton,
    ItsOK_RatePopUp,
    Awesome_RatePopUp,
    Close_InfoPopUp,
    WatchVideo_Button,
    CenterButton
}
