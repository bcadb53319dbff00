/*
 * Checks the menu scene: which panels and buttons show for a given language and connection,
 * navigation by buttons and escape, the level grid with its locks and purchases, one-time panels,
 * and settings that persist. Each test writes profile or PlayerPrefs state before Start, clicks
 * through Do, and checks objects by name or lines printed to Out. Several tests restart in the
 * middle, relying on Start keeping what was saved.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MainMenuOpensWithTheLogoAndVkButtonOfTheSystem()
    {
        Start();
        Assert.True(Shown("MainPanel"));
        Assert.False(Shown("SettingsPanel") || Shown("LevelsPanel") || Shown("ExitPanel"));
        Assert.Equal("EnLogo", Get<Image>("Logo").sprite.name);
        Assert.False(Shown("Vk"));

        Start(online: true, russian: true);
        Assert.Equal("RuLogo", Get<Image>("Logo").sprite.name);
        Assert.True(Shown("Vk"));
        Start(online: false, russian: true);
        Assert.False(Shown("Vk"));
    }

    [Fact]
    public void EscapeOpensAndClosesTheExitConfirmationAndExitQuits()
    {
        Start();
        Do("esc");
        Assert.True(Shown("ExitPanel"));
        Assert.False(Shown("MainPanel"));
        Do("esc");
        Assert.True(Shown("MainPanel"));
        // The first esc reopens the exit panel, and Exit on that panel quits.
        Do("esc", "Exit");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void DeveloperButtonOpensItsPage()
    {
        Start();
        Do("More");
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=SampleStudio", Out.ToString());
    }

    [Fact]
    public void PlayGoesToTheShopWithoutACarToTheLevelsWithOneAndToTheTutorialWithoutLevels()
    {
        Start();
        // Fresh prefs mean no car, so Play sends the player to the Shop scene.
        Do("Play");
        Assert.Equal("Shop", Application.loadedLevelName);

        GiveCar();
        Start();
        Do("Play");
        Assert.True(Shown("LevelsPanel"));

        Start();
        // This is set after Start and before the click, so Play reads it when pressed; the car
        // from GiveCar is still owned because restarts keep saved data.
        LevelsInfo.HasLevels = false;
        Do("Play");
        Assert.True(Shown("TutorialPanel"));
        Do("Go");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void LevelGridLocksTheLevelsNotBoughtAndOpensAnOpenOne()
    {
        GiveCar();
        ControlsManager.IsControlsSet = true;
        Start();
        Do("Play");
        // Level 1 is open with no lock or buy button; level 2 shows a lock and level 3 a buy
        // button.
        Assert.False(Shown("level1/Lock") || Shown("level1/Buy"));
        Assert.True(Shown("level2/Lock") && Shown("level3/Buy"));
        // A locked level does not load: the Menu scene stays.
        Do("level2");
        Assert.Equal("Menu", Application.loadedLevelName);
        Do("level1");
        Assert.Equal("Level1", Application.loadedLevelName);
    }

    [Fact]
    public void BuyingALevelSpendsScoreAndUnlocksItForGood()
    {
        GiveCar();
        ControlsManager.IsControlsSet = true;
        Start();
        Do("Play", "level2/Buy");
        // The profile starts with 5000 points, and buying level 2 costs 50: 5000 - 50 = 4950.
        Assert.Equal(4950, PlayerProfiler.Score);
        Assert.False(Shown("level2/Lock") || Shown("level2/Buy"));

        PlayerProfiler.Score = 10;
        Start();
        Do("Play");
        Assert.False(Shown("level2/Lock"));
        // With 10 points, level 3 cannot be afforded, so its buy button is disabled, while level 2
        // stays unlocked after the restart.
        Assert.False(Get<Button>("level3/Buy").interactable);
    }

    [Fact]
    public void FirstLevelGridShowsControlsOnceAndARussianBuyerTheVkPanelOnce()
    {
        GiveCar();
        Start();
        Do("Play");
        // IsControlsSet is not set in this test, so the first Play shows the ControlsPanel in
        // place of the grid; ControlsOk records the choice, so the next start goes straight to the
        // grid.
        Assert.True(Shown("ControlsPanel") && !Shown("Grid"));
        Do("ControlsOk");
        Assert.True(Shown("Grid"));
        Start();
        Do("Play");
        Assert.True(Shown("Grid") && !Shown("ControlsPanel"));

        // Owning a level makes the player a buyer; online and in Russian, that shows the VkOffer
        // once.
        PlayerProfiler.SetItem(TabNumber.Levels, Large.Level1);
        Start(online: true, russian: true);
        Do("Play");
        Assert.True(Shown("VkOffer") && !Shown("Grid"));
        Start(online: true, russian: true);
        Do("Play");
        Assert.True(Shown("Grid") && !Shown("VkOffer"));
    }

    [Fact]
    public void VkButtonOpensThePageForSubscribersAndThePanelForOthers()
    {
        Start(online: true, russian: true);
        Do("Vk");
        Assert.True(Shown("VkPanel") && !Shown("MainPanel"));
        // Analytics events are printed as "Analytics" followed by the event name.
        Assert.Contains("Analytics VkClick", Out.ToString());

        // The flag is written straight to PlayerPrefs and saved before the restart, so the new
        // menu reads it as subscribed.
        PlayerPrefs.SetInt("VkSubscribed", 1);
        PlayerPrefs.Save();
        Start(online: true, russian: true);
        Do("Vk");
        Assert.Contains("OpenURL http://vk.com/sample_community", Out.ToString());
        Assert.False(Shown("VkPanel"));
    }

    [Fact]
    public void EscapeAndBackReturnFromLevelsAndSettings()
    {
        GiveCar();
        Start();
        Do("Play", "esc");
        Assert.True(Shown("MainPanel") && !Shown("LevelsPanel"));
        Do("Settings", "esc");
        Assert.True(Shown("MainPanel") && !Shown("SettingsPanel"));
        Assert.Contains("Analytics Settings", Out.ToString());
        // Back does the same as esc from both Settings and the level grid.
        Do("Settings", "Back", "Play", "Back");
        Assert.True(Shown("MainPanel") && !Shown("LevelsPanel"));
    }

    [Fact]
    public void MusicPlaysPerSceneWithoutRestartAndPausesWithTheRace()
    {
        ControlsManager.IsControlsSet = true;
        Start();
        // The same music source is kept across scene changes; a single "plays MenuMusic" line
        // shows that going to the shop and back did not restart the track.
        var music = SoundManager.Instance.MusicSource;
        Do("Shop", "Back");
        Assert.Equal("MenuMusic", music.clip.name);
        Assert.Single(Regex.Matches(Out.ToString(), "plays MenuMusic"));

        GiveCar();
        Do("Play", "level1");
        Assert.Equal("RaceMusic", music.clip.name);
        // Pausing the race stops the music, and Resume starts it again.
        Do("Pause");
        Assert.False(music.isPlaying);
        Do("Resume");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void SettingsButtonsAndSlidersStayInStepAndAreKept()
    {
        Start();
        // The Sound button toggles the volume between 1 and 0, and the slider and the sprite
        // follow it.
        Do("Settings", "Sound");
        Assert.Equal(0f, SoundManager.Instance.SoundVolume);
        Assert.Equal("SoundOff", Get<Image>("Sound").sprite.name);
        Assert.Equal(0f, Get<Slider>("SoundSlider").value);
        Do("Sound");
        Assert.Equal(1f, Get<Slider>("SoundSlider").value);
        Assert.Equal("SoundOn", Get<Image>("Sound").sprite.name);
        // A music slider at 0 shows MusicOff, and any higher value shows MusicOn.
        Do("MusicSlider 0");
        Assert.Equal("MusicOff", Get<Image>("Music").sprite.name);
        Do("MusicSlider 0.4");
        Assert.Equal("MusicOn", Get<Image>("Music").sprite.name);

        Start();
        Do("Settings");
        // After a restart, the saved 0.4 is restored to both the slider and the music source.
        Assert.Equal(0.4f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.4f, SoundManager.Instance.MusicSource.volume);
    }

    [Fact]
    public void AButtonClicksAtTheSoundVolumeAndNotAtZero()
    {
        Start();
        Do("Settings", "SoundSlider 0.5", "Back", "Achievements");
        // Button clicks play at the sound volume, here 0.5.
        Assert.Contains("Achievements plays Click at 0.5", Out.ToString());
        Do("Settings", "SoundSlider 0", "Back");
        // Clearing the output here isolates the next click; at volume 0 no click is played at all,
        // rather than being played at volume 0.
        Out.GetStringBuilder().Clear();
        Do("Achievements");
        Assert.DoesNotContain("plays Click", Out.ToString());
    }

    [Fact]
    public void MenuLabelsFollowTheSystemLanguage()
    {
        Start();
        Assert.Equal("Play", TextOf("PlayLabel"));
        Start(russian: true);
        // The same label shows in Russian when the system language is Russian.
        Assert.Equal("Играть", TextOf("PlayLabel"));
    }
}
