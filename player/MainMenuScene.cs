// Builds the MainMenu scene: the front menu and its pages (main menu, profiles with the creation window, level
// select, achievements, options with credits and legal, on-site check, help), their popups, the achievement
// popup and the cameras. Everything is on the GUI layer, seen through the GUI camera (1 unit = 1 pixel).
using UnityEngine;

/// <summary>
/// Creates every object of the main menu in one pass and links them through fields. The front menu
/// gets a reference to each page and to the shared popups, and each page except help, credits and
/// legal gets the front menu back. Profile and level assets are made first and shared: the profiles
/// by the profile entries and the help page, the levels by the level entries and the all-objectives
/// checker. Buttons are made with a target object and a name string. Level select and achievements
/// are deactivated once built.
/// </summary>
public static class MainMenuScene
{
    /// <summary>
    /// These are spelled-out slot numbers for the profile buttons' name strings, giving
    /// ProfileOneSelected to ProfileThreeSelected; the array must hold as many words as there are
    /// profiles.
    /// </summary>
    static readonly string[] Numbers = { "One", "Two", "Three" };

    // Name and goal of each achievement the game awards.
    static readonly object[,] Achievements =
    {
        { AchievementType.CompleteEpisode01, "Apprentice", "Complete Episode 1." },
        { AchievementType.CompleteEpisode02, "Melter", "Complete Episode 2." },
        { AchievementType.CompleteEpisode03, "Beater", "Complete Episode 3." },
        { AchievementType.CompleteEpisode04, "Blanker", "Complete Episode 4." },
        { AchievementType.CompleteEpisode05, "Coiner", "Complete Episode 5." },
        { AchievementType.CompleteEpisode06, "Deputy Warden", "Complete Episode 6." },
        { AchievementType.CompleteEpisode07, "Warden", "Complete Episode 7." },
        { AchievementType.CompleteEpisode08, "Deputy Master", "Complete Episode 8." },
        { AchievementType.CompleteEpisode09, "Master", "Complete Episode 9." },
        { AchievementType.AllObjectives, "Complete All Objectives", "Complete every objective of every episode." },
        { AchievementType.BuildTwoStorey, "Top Floor", "Build a room on an upper floor." },
        { AchievementType.FillAllRooms, "Full Street", "Fill every slot on the street." },
        { AchievementType.HighEfficiency, "Efficiency", "Run the mint at 80% efficiency." },
        { AchievementType.PlayAtTower, "Visit the Tower of London", "Play at the Tower of London." },
        { AchievementType.ShareGameSocial, "Social", "Share the game on Facebook or Twitter." },
        { AchievementType.TipWorker, "Big Tipper", "Tip a labourer." },
    };

    /// <summary>
    /// Later steps read objects made earlier, such as popups before the pages that hold them, so
    /// steps can't be reordered freely.
    /// </summary>
    public static void Build()
    {
        SceneKit.Camera("Main Camera", new Vector3(0f, 0f, -10f), 5f, 0, "MainCamera");
        // This camera is kept so that each scrolling page below can take it as its guiCamera.
        Camera guiCamera = SceneKit.Camera("GUI Camera", new Vector3(0f, 0f, -10f), 400f, SceneKit.GUILayer);
        Transform gui = SceneKit.Make("GUI", null, Vector3.zero, SceneKit.GUILayer).transform;

        Profile[] profiles = new Profile[3];
        for (int i = 0; i < 3; i++)
        {
            profiles[i] = ScriptableObject.CreateInstance<Profile>();
            // The names run Profile1 to Profile3, the same names the profile buttons get.
            profiles[i].name = "Profile" + (i + 1);
        }
        Level[] levels = new Level[9];
        for (int i = 0; i < 9; i++)
            levels[i] = SceneKit.MakeLevel(i + 1);

        // Popups, in front of the pages, on an anchor at the bottom edge: a popup's Start puts it 400 above, mid-screen.
        Transform anchor = SceneKit.Make("PopupAnchor", gui, new Vector3(0f, -400f, 0f)).transform;
        GUIPopup profilePopup = SceneKit.Popup<GUIPopup>("ProfilePopup", anchor, new Vector3(0f, 400f, 5f), "OK");
        GUIPopup levelPopup = SceneKit.Popup<GUIPopup>("LevelPopup", anchor, new Vector3(0f, 400f, 5f), "Yes", "No");
        GUIPopup clearPopup = SceneKit.Popup<GUIPopup>("ClearProfilePopup", anchor, new Vector3(0f, 400f, 5f), "Yes", "No");
        GUISocialPopup socialPopup = SceneKit.Popup<GUISocialPopup>("SocialPopup", anchor, new Vector3(0f, 400f, 5f), "OK");
        // FindChild looks up SocialPopupOK, the popup's name followed by its OK string, so that
        // child must come from the Popup call. Only this popup gets the button sprite and label
        // fields set.
        Transform socialOK = socialPopup.transform.FindChild("SocialPopupOK");
        socialPopup.popupButtonSprite = socialOK.gameObject.AddComponent<tk2dSprite>();
        socialPopup.popupButtonTextMesh = SceneKit.Text("SocialPopupOKLabel", socialOK, new Vector3(0f, 0f, -1f), "");
        GUIPopup confirmGPSPopup = SceneKit.Popup<GUIPopup>("OnSiteConfirmPopup", anchor, new Vector3(0f, 400f, 5f), "Yes", "No");
        GUIPopup onSitePopup = SceneKit.Popup<GUIPopup>("OnSitePopup", anchor, new Vector3(0f, 400f, 5f), "OK");
        GUIPopup sharePopup = SceneKit.Popup<GUIPopup>("SharePopup", anchor, new Vector3(0f, 400f, 5f), "OK");

        // Profile page first: its Start puts it in Idle before the front menu's Start activates it.
        GUIProfile profileMenu = SceneKit.Add<GUIProfile>("ProfilePage", gui, new Vector3(0f, 0f, 40f));
        // Every profile page button, including those in the creation window, is given this object
        // as its target.
        GameObject profileObject = profileMenu.gameObject;
        GUIProfileEntry[] entries = new GUIProfileEntry[3];
        for (int i = 0; i < 3; i++)
        {
            string name = "Profile" + (i + 1);
            // Entries stack 150 apart at y 150, 0 and -150, and their name strings run
            // ProfileOneSelected to ProfileThreeSelected.
            tk2dButton button = SceneKit.Button(name, profileMenu.transform, new Vector3(0f, 150f - 150f * i, 0f), profileObject, "Profile" + Numbers[i] + "Selected", new Vector3(500f, 120f, 1f));
            GUIProfileEntry entry = button.gameObject.AddComponent<GUIProfileEntry>();
            entry.profileObject = profiles[i];
            // The name sits above the middle, the description below and the avatar to the left,
            // each at z -1, nearer than the button to the camera at z -10.
            entry.textMeshName = SceneKit.Text(name + "Name", button.transform, new Vector3(0f, 25f, -1f), "");
            entry.textMeshDescription = SceneKit.Text(name + "Description", button.transform, new Vector3(0f, -25f, -1f), "");
            entry.profileAvatar = SceneKit.Sprite(name + "Avatar", button.transform, new Vector3(-200f, 0f, -1f));
            entries[i] = entry;
        }
        // Entries 0 to 2 go to three separate fields, matching Profile1 to Profile3.
        profileMenu.ProfileEntryOne = entries[0];
        profileMenu.ProfileEntryTwo = entries[1];
        profileMenu.ProfileEntryThree = entries[2];
        profileMenu.MessagePopup = profilePopup;

        Transform creation = SceneKit.Make("ProfileCreation", profileMenu.transform, new Vector3(0f, 0f, 5f)).transform;
        profileMenu.ProfileCreationWindow = creation;
        tk2dButton nameInput = SceneKit.Button("NameInput", creation, new Vector3(0f, -275f, -1f), profileObject, "NameInputSelected", new Vector3(400f, 60f, 1f));
        profileMenu.NewProfileName = SceneKit.Text("NewProfileName", nameInput.transform, new Vector3(0f, 0f, -1f), "Enter Name");
        profileMenu.avatarSprites = new tk2dSprite[6];
        for (int i = 0; i < 6; i++)
        {
            // Six buttons stand in a row 150 apart, x -375 to 375 at y -425. Index i gets sprite
            // Avatar_0(i+1) and name string Avatar_0(i+1)Selected, and avatarSprites keeps the
            // same order.
            tk2dButton avatar = SceneKit.Button("Avatar" + (i + 1), creation, new Vector3(-375f + 150f * i, -425f, -1f), profileObject, "Avatar_0" + (i + 1) + "Selected", new Vector3(120f, 120f, 1f));
            tk2dSprite sprite = avatar.gameObject.AddComponent<tk2dSprite>();
            sprite.spriteId = sprite.GetSpriteIdByName("Avatar_0" + (i + 1));
            profileMenu.avatarSprites[i] = sprite;
        }
        // The selection frame starts over the first avatar at x -375, at z 0, behind the avatars
        // at -1.
        profileMenu.selection = SceneKit.Sprite<tk2dSlicedSprite>("AvatarSelection", creation, new Vector3(-375f, -425f, 0f), "UI_Selection");
        SceneKit.Button("CreateOK", creation, new Vector3(150f, -575f, -1f), profileObject, "CreateProfileOK");
        SceneKit.Button("CreationExit", creation, new Vector3(-150f, -575f, -1f), profileObject, "exitButtonClicked");

        // The help page shares the profiles array with the profile entries.
        GUIHelp help = SceneKit.Add<GUIHelp>("HelpPage", gui, new Vector3(0f, -320f, 35f));
        help.profiles = profiles;
        SceneKit.Text("HelpText", help.transform, Vector3.zero, "Tap a New Profile slot to create your profile.");

        // Main menu page.
        GUIMainMenu mainMenu = SceneKit.Add<GUIMainMenu>("MainMenuPage", gui, new Vector3(0f, 0f, 50f));
        GameObject mainObject = mainMenu.gameObject;
        // The buttons stand 80 apart from y 150 down to -170, and SwitchProfile is the only one
        // not kept in a field.
        mainMenu.continueButton = SceneKit.Button("Continue", mainMenu.transform, new Vector3(0f, 150f, 0f), mainObject, "continueButtonClicked");
        mainMenu.levelSelectButton = SceneKit.Button("LevelSelect", mainMenu.transform, new Vector3(0f, 70f, 0f), mainObject, "levelSelectButtonClicked");
        mainMenu.achievementsButton = SceneKit.Button("Achievements", mainMenu.transform, new Vector3(0f, -10f, 0f), mainObject, "achiButtonClicked");
        mainMenu.optionsButton = SceneKit.Button("Options", mainMenu.transform, new Vector3(0f, -90f, 0f), mainObject, "optionsButtonClicked");
        SceneKit.Button("SwitchProfile", mainMenu.transform, new Vector3(0f, -170f, 0f), mainObject, "switchProfileClicked");

        // Level select: nine entries along a list that scrolls sideways, Episode 1 in the middle at list position 0.
        GUIHorizontalList levelSelect = SceneKit.Add<GUIHorizontalList>("LevelSelectPage", gui, new Vector3(0f, -800f, 15f));
        levelSelect.guiCamera = guiCamera;
        levelSelect.targetList = SceneKit.Make("LevelList", levelSelect.transform, Vector3.zero).transform;
        // Entries sit at x = 515 * i, from 0 to 4120 for Level9. A minimum of -515 * 8 = -4120
        // lets the list scroll until Level9 stands where Level1 starts.
        levelSelect._minimumLocalPosition = -515f * 8;
        levelSelect._maximumLocalPosition = 0f;
        GUILevelSelect levelSelectPage = levelSelect.gameObject.AddComponent<GUILevelSelect>();
        levelSelectPage.levelEntries = new GUILevelEntry[9];
        // The exit sits at the top left, (-540, 330), on the page itself and outside the
        // targetList that holds the entries.
        SceneKit.Button("LevelSelectExit", levelSelect.transform, new Vector3(-540f, 330f, -1f), levelSelect.gameObject, "exitButtonClicked");
        for (int i = 0; i < 9; i++)
        {
            string name = "Level" + (i + 1);
            GUILevelEntry entry = SceneKit.Add<GUILevelEntry>(name, levelSelect.targetList, new Vector3(515f * i, 0f, 0f));
            entry.levelObject = levels[i];
            entry.levelTitle = SceneKit.Text(name + "Title", entry.transform, new Vector3(0f, 200f, -1f), "");
            entry.levelDescription = SceneKit.Text(name + "Description", entry.transform, new Vector3(0f, 100f, -1f), "");
            entry.levelProgressText = SceneKit.Text(name + "Progress", entry.transform, new Vector3(0f, -20f, -1f), "");
            entry.isCompleteSprite = SceneKit.Sprite(name + "Complete", entry.transform, new Vector3(180f, 200f, -1f), "UI_Tick");
            // Play has its own entry as target and LoadMissionScene as its name string, and its
            // added sprite becomes the entry's loadLevelButton.
            tk2dButton play = SceneKit.Button(name + "Play", entry.transform, new Vector3(0f, -200f, -1f), entry.gameObject, "LoadMissionScene");
            entry.loadLevelButton = play.gameObject.AddComponent<tk2dSprite>();
            entry.loadLevelButton.spriteId = entry.loadLevelButton.GetSpriteIdByName("UI_Button_Green");
            // All nine entries share levelPopup, which the front menu also takes as guiPopup.
            entry.confirmationPopup = levelPopup;
            entry.levelList = levelSelect;
            levelSelectPage.levelEntries[i] = entry;
        }
        levelSelect.gameObject.SetActive(false);

        // Achievements: an entry for each achievement, four to a screen.
        int count = Achievements.GetLength(0);
        GUIHorizontalList achievements = SceneKit.Add<GUIHorizontalList>("AchievementsPage", gui, new Vector3(0f, -800f, 15f));
        achievements.guiCamera = guiCamera;
        achievements.targetList = SceneKit.Make("AchievementList", achievements.transform, Vector3.zero).transform;
        achievements._minimumLocalPosition = -300f * (count - 4);
        achievements._maximumLocalPosition = 0f;
        GUIAchievement achievementPage = achievements.gameObject.AddComponent<GUIAchievement>();
        achievementPage.achiEntries = new GUIAchievementEntry[count];
        SceneKit.Button("AchievementsExit", achievements.transform, new Vector3(-540f, 330f, -1f), achievements.gameObject, "exitButtonClicked");
        for (int i = 0; i < count; i++)
        {
            Achievement achievement = ScriptableObject.CreateInstance<Achievement>();
            // Each row is read as type, name, goal, so new rows must keep those types or the casts
            // throw.
            achievement.type = (AchievementType)Achievements[i, 0];
            achievement.name = "Achievement" + achievement.type;
            achievement.nameText = (string)Achievements[i, 1];
            achievement.goalText = (string)Achievements[i, 2];
            // CompleteEpisode01, for example, gives the object name AchievementCompleteEpisode01
            // and the coin sprite Achievement_CompleteEpisode01.
            string name = "Achievement" + achievement.type;
            GUIAchievementEntry entry = SceneKit.Add<GUIAchievementEntry>(name, achievements.targetList, new Vector3(-450f + 300f * i, 0f, 0f));
            entry.achievementObject = achievement;
            entry.achiCoin = SceneKit.Sprite(name + "Coin", entry.transform, new Vector3(0f, 150f, -1f), "Achievement_" + achievement.type);
            // Title and goal are read back through the Achievement's getters rather than taken
            // from the table strings.
            entry.title = SceneKit.Text(name + "Title", entry.transform, new Vector3(0f, 40f, -1f), achievement.GetNameText());
            entry.goal = SceneKit.Text(name + "Goal", entry.transform, new Vector3(0f, -40f, -1f), achievement.GetGoalText());
            entry.description = SceneKit.Text(name + "Description", entry.transform, new Vector3(0f, -120f, -1f), "");
            achievementPage.achiEntries[i] = entry;
        }
        achievements.gameObject.SetActive(false);

        // Options, with the credits and legal pages.
        GUIOptionMenu options = SceneKit.Add<GUIOptionMenu>("OptionsPage", gui, new Vector3(0f, 0f, 60f));
        GameObject optionsObject = options.gameObject;
        // The buttons form a column 80 apart, with Facebook and Twitter side by side at y -90.
        SceneKit.Button("Credits", options.transform, new Vector3(0f, 150f, 0f), optionsObject, "CreditsSelected");
        SceneKit.Button("Legal", options.transform, new Vector3(0f, 70f, 0f), optionsObject, "LegalSelected");
        SceneKit.Button("ClearProfile", options.transform, new Vector3(0f, -10f, 0f), optionsObject, "ClearConfirmSelected");
        options.FacebookConnectButton = SceneKit.Button("Facebook", options.transform, new Vector3(-120f, -90f, 0f), optionsObject, "ConnectToFacebookSelected");
        options.TwitterConnectButton = SceneKit.Button("Twitter", options.transform, new Vector3(120f, -90f, 0f), optionsObject, "ConnectToTwitterSelected");
        SceneKit.Button("OptionsExit", options.transform, new Vector3(0f, -170f, 0f), optionsObject, "exitButtonClicked");
        options.OptionsMenuPopup = clearPopup;
        options.SocialOptionPopup = socialPopup;
        // The close button is parented to the social popup but has the options page as its target.
        SceneKit.Button("SocialPopupClose", socialPopup.transform, new Vector3(200f, 130f, -1f), optionsObject, "PopupClosePressed", new Vector3(60f, 60f, 1f));

        GUIHorizontalList credits = SceneKit.Add<GUIHorizontalList>("CreditsPage", gui, new Vector3(0f, -800f, 15f));
        credits.guiCamera = guiCamera;
        credits.targetList = SceneKit.Make("CreditsList", credits.transform, Vector3.zero).transform;
        // Credits span two screens, with the thank-you text at x 1280, and -1280 lets the list
        // scroll to it.
        credits._minimumLocalPosition = -1280f;
        credits._maximumLocalPosition = 0f;
        SceneKit.Text("CreditsText", credits.targetList, new Vector3(0f, 100f, -1f), "Credits\nDesign, art, sound and code by the game's makers.");
        SceneKit.Text("CreditsThanks", credits.targetList, new Vector3(1280f, 100f, -1f), "Thanks for playing!");
        credits.gameObject.AddComponent<GUICredits>().parentMenu = options;
        SceneKit.Button("CreditsExit", credits.transform, new Vector3(-540f, 330f, -1f), credits.gameObject, "exitButtonClicked");

        // No scroll bounds are set on this list, so it keeps GUIHorizontalList's defaults.
        GUIHorizontalList legal = SceneKit.Add<GUIHorizontalList>("LegalPage", gui, new Vector3(0f, -800f, 15f));
        legal.guiCamera = guiCamera;
        legal.targetList = SceneKit.Make("LegalList", legal.transform, Vector3.zero).transform;
        SceneKit.Text("LegalText", legal.targetList, new Vector3(0f, 100f, -1f), "All names and marks belong to their owners.");
        legal.gameObject.AddComponent<GUILegal>().parentMenu = options;
        SceneKit.Button("LegalExit", legal.transform, new Vector3(-540f, 330f, -1f), legal.gameObject, "exitButtonClicked");
        // Options links down to credits and legal, and each links back through parentMenu.
        options.credits = credits;
        options.legal = legal;

        // On-site check, with the device's location.
        SceneKit.Add<GPSLocation>("GPSLocation", null, Vector3.zero);
        GUIOnSite onSite = SceneKit.Add<GUIOnSite>("OnSitePage", gui, new Vector3(1000f, 0f, 75f));
        onSite.ConfirmGPSUse = confirmGPSPopup;
        onSite.popup = onSitePopup;
        // Children at local x 480 on a page placed at x 1000 sit at x 1480 from the GUI root.
        onSite.info = SceneKit.Text("OnSiteInfo", onSite.transform, new Vector3(480f, -280f, -1f), "At the Tower of London?");
        SceneKit.Button("CheckLocation", onSite.transform, new Vector3(480f, -340f, -1f), onSite.gameObject, "MintLocationClicked");

        // The achievement popup: a panel sliding up from the bottom edge.
        GUIAchievementsPopup achievementPopup = SceneKit.Add<GUIAchievementsPopup>("AchievementPopup", gui, new Vector3(0f, -400f, 2f));
        // The popup sits at the bottom edge, y -400, like the popup anchor, and its panel starts
        // 125 lower, at -525 from the GUI root.
        GameObject panel = SceneKit.Make("AchievementPanel", achievementPopup.transform, new Vector3(0f, -125f, 0f));
        achievementPopup.popupGameObject = panel;
        achievementPopup.textMesh = SceneKit.Text("AchievementText", panel.transform, new Vector3(-100f, 0f, -1f), "");
        // Both share buttons target the popup object, not the panel they sit on.
        achievementPopup.FacebookButton = SceneKit.Button("ShareFacebook", panel.transform, new Vector3(250f, 0f, -1f), achievementPopup.gameObject, "ShareFacebookSelected", new Vector3(120f, 60f, 1f));
        achievementPopup.TwitterButton = SceneKit.Button("ShareTwitter", panel.transform, new Vector3(400f, 0f, -1f), achievementPopup.gameObject, "ShareTwitterSelected", new Vector3(120f, 60f, 1f));
        achievementPopup.confirmationPopup = sharePopup;

        // The front menu last, so that the pages have started when it starts.
        GUIFrontMenu frontMenu = SceneKit.Add<GUIFrontMenu>("FrontMenu", gui, Vector3.zero);
        // The checker lives on the front menu object and uses the same nine levels and the
        // achievement popup.
        AllObjectiveAchievementChecker checker = frontMenu.gameObject.AddComponent<AllObjectiveAchievementChecker>();
        checker.levelArray = levels;
        checker.guiPopup = achievementPopup;
        frontMenu.mainMenu = mainMenu;
        frontMenu.profileMenu = profileMenu;
        frontMenu.levelSelect = levelSelect;
        frontMenu.achievements = achievements;
        frontMenu.optionsMenu = options;
        frontMenu.onSiteMenu = onSite;
        frontMenu.achievementPopup = achievementPopup;
        frontMenu.guiPopup = levelPopup;
        // These are the back-links to the front menu; help, credits and legal get none here.
        mainMenu.frontMenu = frontMenu;
        profileMenu.frontMenu = frontMenu;
        levelSelectPage.frontMenu = frontMenu;
        achievementPage.frontMenu = frontMenu;
        options.frontMenu = frontMenu;
        onSite.frontMenu = frontMenu;
    }
}
