/*
 * Plays the lobby scene through the Play helper: movement and facing, the shopkeeper and shop,
 * buying, page switching and refunds, the difficulty portal, starting the level, and the pause
 * menu with its options. Tests open the lobby with Play.Open(1), optionally followed by name and
 * value pairs that preset saved stats, and drive it with Play.Run commands. OpenShop walks right
 * to the shopkeeper and presses F, so shop tests begin with the shop open. Assertions compare
 * PlayerState fields, the matching PlayerPrefs keys and UI texts found by object name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void PlayerMovesAtMaxSpeedAndFacesTheMouse()
    {
        Play.Open(1, "maxSpeed", 6f);
        Play.Run("aim -5 -5", "key W 0.5");
        // At maxSpeed 6, holding W for 0.5 seconds moves the player about 6 × 0.5 = 3 units up;
        // the range allows a little slack around that.
        Assert.InRange(Play.Player.y, 2.9f, 3.2f);
        // Aiming down and left of the player must flip the sprite to face that way.
        Assert.True(Play.Get<SpriteRenderer>("Graphics").flipX);
        Assert.Equal((5f, 5f), (Play.Get<Slider>("HealthBar").value, Play.Get<Slider>("HealthBar").maxValue));
    }

    [Fact]
    public void ShopkeeperOffersTheShopAndTheShopHoldsThePlayer()
    {
        Play.Open(1);
        // Walking right for 0.9 seconds reaches the shopkeeper, and 2.5 seconds later the prompt
        // must be fully typed.
        Play.Run("key D 0.9", "wait 2.5");
        Assert.Equal("Press (F) to open Shop.", Play.Text("Message"));
        Play.Run("key F");
        Assert.True(Play.Active("Shop"));
        Vector3 before = Play.Player;
        // While the shop is open, movement keys and the attack click do nothing: the position is
        // unchanged and no attack starts.
        Play.Run("key S 0.5", "key Mouse0", "wait 0.5");
        Assert.Equal(before, Play.Player);
        Assert.False(PlayerState.IsAttacking);
        Play.Run("click LeaveShop", "key A 1");
        Assert.False(Play.Active("Shop"));
        // After leaving the shop, a second of A moves the player more than 3 units left, and the
        // prompt is cleared.
        Assert.True(Play.Player.x < before.x - 3);
        Assert.Equal("", Play.Text("Message"));
    }

    static void OpenShop(params object[] saves)
    {
        Play.Open(1, saves);
        Play.Run("key D 0.9", "key F");
    }

    [Fact]
    public void BuyingTakesThePriceRaisesTheStatAndSavesBoth()
    {
        OpenShop("soulCoins", 100);
        Play.Run("click Sword", "click Sword");
        // Sword upgrades cost 10, then 20, so two buys take 100 coins down to 70, raise
        // swordDamage from 1 to 3 and show 30 as the next price.
        Assert.Equal((70, 3), (PlayerState.soulCoins, PlayerState.swordDamage));
        Assert.Equal((70, 3), (PlayerPrefs.GetInt("soulCoins"), PlayerPrefs.GetInt("swordDamage")));
        Assert.Equal(("+3", "30", "70"), (Play.Text("SwordCount"), Play.Text("SwordPrice"), Play.Text("Coins")));
        Play.Run("click MaxHealth");
        // The first max health buy costs 25 (70 - 25 = 45) and raises max health to 6; the next
        // price reads 30.
        Assert.Equal((45, 6, "+6", "30"), (PlayerState.soulCoins, PlayerState.maxHealth, Play.Text("MaxHealthCount"), Play.Text("MaxHealthPrice")));
    }

    [Fact]
    public void TooFewCoinsOrTopSpeedBuyNothing()
    {
        OpenShop("soulCoins", 9, "maxSpeed", 10f);
        Play.Run("click Sword", "click Right", "click Speed");
        // Nine coins are below the sword's price of 10, and maxSpeed 10 is treated as the top, so
        // none of the three clicks buys anything.
        Assert.Equal((9, 1, 10f), (PlayerState.soulCoins, PlayerState.swordDamage, PlayerState.maxSpeed));
        Assert.Equal(("+1", "10"), (Play.Text("SwordCount"), Play.Text("SwordPrice")));
        PlayerState.soulCoins = 1000000;
        Play.Run("click Speed");
        // Even with a million coins, speed stays at its top of 10.
        Assert.Equal(10f, PlayerState.maxSpeed);
    }

    [Fact]
    public void HoldingAnEntryRepeatsAndHoverGrowsIt()
    {
        OpenShop("soulCoins", 1000);
        Play.Run("hold Bow 1");
        // Holding Bow for a second must keep buying until bowDamage passes 3.
        Assert.True(PlayerState.bowDamage > 3);
        Play.Run("hover Sword");
        // Hovering scales an entry to 1.1, and moving to another entry puts it back to 1.
        Assert.Equal(1.1f, Play.Find("Sword").transform.localScale.x);
        Play.Run("hover Bow");
        Assert.Equal(1f, Play.Find("Sword").transform.localScale.x);
    }

    [Fact]
    public void RightAndLeftSwitchThePages()
    {
        OpenShop();
        Play.Run("click Right");
        Assert.True(Play.Active("SecondUpgrades") && !Play.Active("FirstUpgrades") && Play.Active("Left") && !Play.Active("Right"));
        // The second page shows pierce, speed and range, with starting prices of 100, 40000 and
        // 100000.
        Assert.Equal(("+1", "100", "+4", "40000", "+1", "100000"), (Play.Text("PierceCount"), Play.Text("PiercePrice"), Play.Text("SpeedCount"),
            Play.Text("SpeedPrice"), Play.Text("RangeCount"), Play.Text("RangePrice")));
        Play.Run("click Left");
        Assert.True(Play.Active("FirstUpgrades") && !Play.Active("SecondUpgrades"));
    }

    [Fact]
    public void ResetPaysBackEveryUpgrade()
    {
        OpenShop("soulCoins", 7, "swordDamage", 3, "maxHealth", 6, "swordRadius", 2f, "maxSpeed", 5f, "bowPierce", 2);
        Play.Run("click Right", "click LeaveShop", "key Escape", "click Reset");
        // Each paid step is refunded: sword 1 to 3 costs 10 + 20, max health 5 to 6 costs 25,
        // pierce 1 to 2 costs 100, speed 4 to 5 costs 40000 and range 1 to 2 costs 100000, all
        // added to the 7 coins held.
        Assert.Equal(7 + 10 + 20 + 25 + 100 + 40000 + 100000, PlayerState.soulCoins);
        Assert.Equal((1, 5, 1, 1f, 4f), (PlayerState.swordDamage, PlayerState.maxHealth, PlayerState.bowPierce, PlayerState.swordRadius, PlayerState.maxSpeed));
        Assert.Equal((PlayerState.soulCoins, 1f), (PlayerPrefs.GetInt("soulCoins"), PlayerPrefs.GetFloat("swordRadius")));
        // The range entry's texts must show the reset values, although the shop was closed when
        // Reset was clicked.
        Assert.Equal(("+1", "100000"), (Play.Text("RangeCount"), Play.Text("RangePrice")));
    }

    [Fact]
    public void PortalOpensTheDifficultyPanel()
    {
        Play.Open(1);
        Play.Run("key A 0.9");
        Assert.True(Play.Active("Difficulty"));
        Play.Run("click MoreHealth", "click MoreSpawnCap");
        // One MoreHealth click raises enemyHealth from 3 to 4 and soulsPerKill from 2 to 3;
        // MoreSpawnCap raises the cap to 6.
        Assert.Equal(("+1", 4, 6, 3), (Play.Text("HealthValue"), PlayerState.enemyHealth, PlayerState.enemySpawnCap, PlayerState.soulsPerKill));
        Assert.Equal((4, 3), (PlayerPrefs.GetInt("enemyHealth"), PlayerPrefs.GetInt("soulsPerKill")));
        Play.Run("click LessHealth", "click LessHealth", "click LessDamage");
        // Two LessHealth clicks from +1 stop at +0, so the second does nothing, and LessDamage at
        // +0 leaves enemyDamage at 1; soulsPerKill falls back to 2 with the health step.
        Assert.Equal(("+0", "+0", 3, 1, 2), (Play.Text("HealthValue"), Play.Text("DamageValue"), PlayerState.enemyHealth, PlayerState.enemyDamage, PlayerState.soulsPerKill));
        Play.Run("hold MoreDamage 0.7");
        Assert.True(PlayerState.enemyDamage > 3);
        // A later hold, on any button, repeats as the first did.
        Play.Run("hold MoreHealth 0.7");
        // Holds of the same length give the same number of steps: enemyDamage rose from 1 and
        // enemyHealth from 3 by equal amounts.
        Assert.Equal(PlayerState.enemyDamage - 1, PlayerState.enemyHealth - 3);
        Play.Run("click DifficultyBack");
        Assert.False(Play.Active("Difficulty"));
    }

    [Fact]
    public void StartFadesThenLoadsTheLevel()
    {
        Play.Open(1);
        Play.Run("key A 0.9");
        // No scene loads during the first 0.8 seconds after Start, and the level must load by 1.1
        // seconds.
        Assert.DoesNotContain("scene", Play.Run("click Start", "wait 0.8"));
        Assert.Contains("scene: Level", Play.Run("wait 0.3"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play.Open(1);
        Play.Run("key Escape");
        Assert.True(Play.Active("Pause") && PlayerState.isPaused && Time.timeScale == 0);
        Play.Run("key W 0.5");
        // While paused, holding W for half a second leaves the player where it was.
        Assert.Equal(0f, Play.Player.y);
        Play.Run("key Escape");
        Assert.False(Play.Active("Pause") || PlayerState.isPaused || Time.timeScale == 0);
        Play.Run("key Escape", "click Continue");
        Assert.False(Play.Active("Pause") || PlayerState.isPaused);
    }

    [Fact]
    public void PauseOptionsWorkAsInTheMenu()
    {
        Play.Open(1);
        Play.Run("key Escape", "click Options");
        Assert.True(Play.Active("OptionsPanel") && !Play.Active("Pause"));
        Play.Run("slide Volume 0.5", "click Fullscreen", "click FPS30");
        // The volume slider sets the main camera's AudioSource and saves audioVolume.
        Assert.Equal((0.5f, 0.5f), (Play.Get<AudioSource>("Main Camera").volume, PlayerPrefs.GetFloat("audioVolume")));
        // One click on Fullscreen must leave windowed mode with 0 saved under fullscreen.
        Assert.Equal((FullScreenMode.Windowed, 0), (Screen.fullScreenMode, PlayerPrefs.GetInt("fullscreen")));
        Assert.Equal((30, 30), (Application.targetFrameRate, PlayerPrefs.GetInt("fpsCap")));
        Play.Run("click OptionsBack");
        Assert.True(Play.Active("Pause") && !Play.Active("OptionsPanel"));
        Assert.Contains("scene: MainMenu", Play.Run("click Leave"));
        // Leaving for the main menu from the pause menu also clears isPaused.
        Assert.False(PlayerState.isPaused);
    }
}
