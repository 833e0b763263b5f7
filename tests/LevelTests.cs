/*
 * Plays the cave level through the Play helper and checks it end to end: the generated map, the
 * hint and timer, enemy spawning and attacks, weapons and arrows, kills, level-up cards and
 * upgrades, death and pause. Each test starts with Play.Open(2), sets static PlayerState fields to
 * shape the run, then advances time or sends input with Play.Run command strings such as wait,
 * key, aim, click and slide. Assertions find scene objects by name through Play.Text, Play.Get and
 * Play.Active and compare PlayerState fields. EnemyAtThePlayer is the shared setup for tests that
 * need one enemy in reach.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Floors each coordinate so a world point maps to the tile cell that holds it; for example
    /// (2.7, -0.2) becomes cell (2, -1), where truncation toward zero would give (2, 0).
    /// </summary>
    static Vector3Int Cell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);

    [Fact]
    public void TheCaveIsWalledConnectedAndThePlayerStandsInTheOpen()
    {
        Play.Open(2);
        LevelGenerator level = Object.FindObjectOfType<LevelGenerator>();
        // The generator sits on an instantiated copy, hence the (Clone) suffix that Unity adds to
        // instantiated names.
        Assert.Equal("Cave(Clone)", level.name);
        bool Wall(int x, int y) => level.bottomTilesMap.GetTile(new Vector3Int(x, y, 0)) != null;
        // The map spans cells 0 to 49 on each axis, and every cell of its outer ring must hold a
        // bottom-layer wall; one index walks all four edges at once.
        for (int i = 0; i < 50; i++) Assert.True(Wall(i, 0) && Wall(i, 49) && Wall(0, i) && Wall(49, i));
        Vector3Int player = Cell(Play.Player);
        // Tile names follow PlayerState.gamestyle: tundra expects Tundra tiles, and any other
        // value expects Forest ones.
        string style = PlayerState.gamestyle == "tundra" ? "Tundra" : "Forest";
        Assert.Equal((style + "Wall", style + "Floor"), (level.bottomTilesMap.GetTile(new Vector3Int(0, 0, 0)).name, level.topTilesMap.GetTile(player).name));
        // The player must spawn with open floor on all eight neighbouring cells as well as its
        // own.
        for (int dx = -1; dx <= 1; dx++) for (int dy = -1; dy <= 1; dy++) Assert.False(Wall(player.x + dx, player.y + dy));

        // Depth-first flood fill from the player's cell over non-wall cells inside the 50 by 50
        // bounds; reached.Add returns false for a cell already visited, so each cell is expanded
        // at most once.
        HashSet<(int, int)> reached = new HashSet<(int, int)>();
        Stack<(int x, int y)> open = new Stack<(int, int)>(new[] { (player.x, player.y) });
        while (open.Count > 0)
        {
            (int x, int y) = open.Pop();
            if (x < 0 || y < 0 || x >= 50 || y >= 50 || Wall(x, y) || !reached.Add((x, y))) continue;
            open.Push((x + 1, y)); open.Push((x - 1, y)); open.Push((x, y + 1)); open.Push((x, y - 1));
        }
        // Counts every non-wall cell by walking indices 0 to 2499, with i % 50 as x and i / 50 as
        // y; for example i = 123 is cell (23, 2). Equality with the reached count means no floor
        // cell is cut off from the player.
        int floor = Enumerable.Range(0, 2500).Count(i => !Wall(i % 50, i / 50));
        Assert.Equal(floor, reached.Count);
        Assert.True(floor >= level.minContinentArea);
    }

    [Fact]
    public void TheHintTypesInAndGoesWhileTheTimerCounts()
    {
        Play.Open(2);
        // After two seconds the hint must be fully typed, and after 5.5 seconds in all it must be
        // cleared again.
        Play.Run("wait 2");
        Assert.Equal("Press 'Q' & 'E' to change Weapon", Play.Text("Message"));
        Play.Run("wait 3.5");
        Assert.Equal("", Play.Text("Message"));
        // The timer reads minutes:seconds; 5.5 seconds of play may show 00:05 or 00:06, which
        // gives one second of slack.
        Assert.Matches("00:0[56]", Play.Text("Timer"));
    }

    [Fact]
    public void EnemiesSpawnNearThePlayerOnOpenFloorAndFaster()
    {
        Play.Open(2);
        Assert.Empty(Play.Enemies);
        // No enemy exists at the start, and the first must appear within 3.5 seconds.
        Assert.True(Play.Until(() => Play.Enemies.Length == 1, 3.5f));
        GameObject enemy = Play.Enemies[0];
        string style = PlayerState.gamestyle == "tundra" ? "Tundra" : "Forest";
        Assert.StartsWith(style, enemy.name);
        Assert.True(Vector3.Distance(enemy.transform.position, Play.Player) < 4.5f);
        LevelGenerator level = Object.FindObjectOfType<LevelGenerator>();
        // Spawns are expected on open floor, so the enemy's cell must not count as inside an
        // island.
        Assert.False(level.IsInsideIsland(Cell(enemy.transform.position)));
        // With the cap lifted to 100, only the spawn rate limits how many enemies exist after 27
        // more seconds.
        PlayerState.enemySpawnCap = 100;
        Play.Run("wait 27");
        Assert.True(Play.Enemies.Length >= 12);
    }

    [Fact]
    public void NoMoreThanTheSpawnCapAreAlive()
    {
        Play.Open(2);
        PlayerState.enemySpawnCap = 2;
        Play.Run("wait 12");
        // With the cap at 2, both the live enemy objects and WaveSpawner's enemiesAlive counter
        // must stay at exactly 2 after twelve seconds.
        Assert.Equal(2, Play.Enemies.Length);
        Assert.Equal(2, Object.FindObjectOfType<WaveSpawner>().enemiesAlive);
    }

    /// <summary>One enemy, come up to the player.</summary>
    static GameObject EnemyAtThePlayer()
    {
        // Caps spawns at one and waits, within Play.Until's default limit, for that enemy to come
        // within 1.05 units of the player; callers must have opened the level first.
        PlayerState.enemySpawnCap = 1;
        Assert.True(Play.Until(() => Play.Enemies.Length == 1 && Vector3.Distance(Play.Enemies[0].transform.position, Play.Player) <= 1.05f));
        return Play.Enemies[0];
    }

    [Fact]
    public void EnemiesChaseAndHitWithACooldown()
    {
        Play.Open(2);
        PlayerState.enemyDamage = 2;
        EnemyAtThePlayer();
        // Health starts at 5, so the first hit of 2 leaves 3, and the health bar slider must show
        // the same value.
        Assert.True(Play.Until(() => PlayerState.currentHealth < 5, 2));
        Assert.Equal((3, 3f), (PlayerState.currentHealth, Play.Get<Slider>("HealthBar").value));
        // Half a second after the first hit no second hit has landed, but 1.2 seconds after it one
        // has (3 - 2 = 1), which puts the cooldown between 0.5 and 1.2 seconds.
        Play.Run("wait 0.5");
        Assert.Equal(3, PlayerState.currentHealth);
        Play.Run("wait 0.7");
        Assert.Equal(1, PlayerState.currentHealth);
    }

    [Fact]
    public void TheSwordHitsKnocksBackShowsDamageAndShakes()
    {
        Play.Open(2);
        GameObject enemy = EnemyAtThePlayer();
        PlayerState.swordDamage = 2;
        Vector3 at = enemy.transform.position;
        Play.Run($"aim {at.x} {at.y}", "key Mouse0", "wait 0.1");
        Assert.Equal(2, PlayerState.recordSwordDamage);
        // The damage popup is searched among all TextMeshPro objects by name and text, so one
        // showing 2 must exist.
        Assert.Contains(Resources.FindObjectsOfTypeAll<TMPro.TextMeshPro>(), t => t.name == "DamagePopup" && t.text == "2");
        Assert.Equal(2.5f, Play.Get<CinemachineVirtualCamera>("Virtual Camera").GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain);
        // During the knockback EnemyAI is disabled; 0.2 seconds later it must be enabled again,
        // the enemy pushed beyond 2.5 units and the camera shake gain back at 0.
        Assert.False(enemy.GetComponent<EnemyAI>().enabled);
        Play.Run("wait 0.2");
        Assert.True(Vector3.Distance(enemy.transform.position, Play.Player) > 2.5f);
        Assert.True(enemy.GetComponent<EnemyAI>().enabled);
        Assert.Equal(0f, Play.Get<CinemachineVirtualCamera>("Virtual Camera").GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>().m_AmplitudeGain);
    }

    [Fact]
    public void EAndQSwitchWeaponsButNotMidAttack()
    {
        Play.Open(2);
        Play.Run("key E");
        Assert.True(Play.Active("BowParent") && !Play.Active("SwordParent"));
        // Q returns to the sword and Mouse0 starts a swing, so the E that follows in the same Run
        // must be ignored.
        Play.Run("key Q", "key Mouse0", "key E");
        Assert.True(Play.Active("SwordParent") && !Play.Active("BowParent"));
        // After 0.4 seconds the swing has ended, and E switches to the bow again.
        Play.Run("wait 0.4", "key E");
        Assert.True(Play.Active("BowParent"));
    }

    [Fact]
    public void ArrowsFlyAtTheAimAndPierceUpToTheirCount()
    {
        Play.Open(2);
        (PlayerState.bowPierce, PlayerState.enemySpawnCap) = (2, 2);
        Assert.True(Play.Until(() => Play.Enemies.Length == 2, 7));
        GameObject[] enemies = Play.Enemies;
        for (int i = 0; i < 2; i++)
        {
            // Sets the two enemies 3 and 4 units right of the player and freezes them, by
            // disabling EnemyAI and zeroing velocity, so an arrow fired along +x meets both.
            enemies[i].transform.position = Play.Player + new Vector3(3 + i, 0, 0);
            enemies[i].GetComponent<EnemyAI>().enabled = false;
            enemies[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        // An enemy's swing blocks the switch too, so the last one ends first.
        Play.Run("wait 0.5", $"aim {Play.Player.x + 5} {Play.Player.y}", "key E", "key Mouse0");
        GameObject arrow = GameObject.Find("Arrow(Clone)");
        // With the aim straight to the right, the arrow's velocity lies along x at 20 units per
        // second, compared to three decimals.
        Assert.Equal(20f, arrow.GetComponent<Rigidbody2D>().velocity.x, 3);
        Play.Run("wait 0.5");
        // Pierce 2 lets one arrow hit both enemies for a total of 2 recorded bow damage; with
        // pierce 1 and damage 3 the next arrow hits only one, giving 2 + 3 = 5 and one bow kill.
        Assert.Equal((2, "bow"), (PlayerState.recordBowDamage, PlayerState.currentGun));
        // A destroyed Unity object compares equal to null, so this shows the arrow is gone.
        Assert.True(arrow == null);
        (PlayerState.bowPierce, PlayerState.bowDamage) = (1, 3);
        Play.Run("key Mouse0", "wait 0.5");
        Assert.Equal((5, 1), (PlayerState.recordBowDamage, PlayerState.recordBowKills));
    }

    [Fact]
    public void AKillGivesXpSoulsAndFreesAPlace()
    {
        Play.Open(2);
        GameObject enemy = EnemyAtThePlayer();
        PlayerState.swordDamage = 3;
        PlayerState.soulsPerKill = 4;
        Vector3 at = enemy.transform.position;
        Play.Run($"aim {at.x} {at.y}", "key Mouse0", "wait 0.2");
        // One kill adds 10 to the level bar and pays soulsPerKill coins, and enemiesAlive drops to
        // 0 at once; the body itself is destroyed only after another 0.5 seconds.
        Assert.Equal(10f, Play.Get<Slider>("LevelBar").value);
        Assert.Equal((4, 1, 1, 0), (PlayerState.soulCoins, PlayerState.recordSwordKills, PlayerState.recordTotalKills, Object.FindObjectOfType<WaveSpawner>().enemiesAlive));
        Play.Run("wait 0.5");
        Assert.True(enemy == null);
    }

    [Fact]
    public void AFullXpBarPausesForThreeCardsAndAPickResumes()
    {
        Play.Open(2);
        // L adds 10 to the level bar, the same amount as a kill.
        Play.Run("key L");
        Assert.Equal(10f, Play.Get<Slider>("LevelBar").value);
        // The bar clamps at its max, so 95 + 10 still fills it exactly.
        Play.Run("slide LevelBar 95", "key L");
        Assert.True(Play.Active("LevelUp") && PlayerState.isPaused && Time.timeScale == 0);
        // Reaching level 1 raises the bar's max to 120 and empties it.
        Assert.Equal(("Level 1", 1, 120f, 0f), (Play.Text("LevelText"), PlayerState.LevelPlayer, Play.Get<Slider>("LevelBar").maxValue, Play.Get<Slider>("LevelBar").value));
        // Each card's name text shows the PowerUp held by its AddValuesToFrame; clicking the frame
        // picks it, closes LevelUp and restores timeScale 1.
        PowerUp card = Play.Get<AddValuesToFrame>("Card1").powerUp;
        Assert.Equal(card.name, Play.Text("Card1Name"));
        Play.Run("click Frame1");
        Assert.False(Play.Active("LevelUp") || PlayerState.isPaused);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EachUpgradeChangesItsStat()
    {
        Play.Open(2);
        // Reads the private powerUps array by reflection from the first GiveRandomUpgrades found;
        // FindObjectsOfTypeAll also returns inactive objects.
        PowerUp[] powerUps = (PowerUp[])typeof(GiveRandomUpgrades).GetField("powerUps", BindingFlags.Instance | BindingFlags.NonPublic)
            .GetValue(Resources.FindObjectsOfTypeAll<GiveRandomUpgrades>()[0]);
        // Eight distinct stats must be covered, and Stat maps each to the PlayerState field it
        // changes, with bowPierce as the fallback arm.
        Assert.Equal(8, powerUps.Select(p => p.stat).Distinct().Count());
        PlayerState.currentHealth = 2;
        float Stat(PowerUp.statChange stat) => stat switch
        {
            PowerUp.statChange.sword => PlayerState.swordDamage, PowerUp.statChange.bow => PlayerState.bowDamage,
            PowerUp.statChange.speed => PlayerState.maxSpeed, PowerUp.statChange.healthAdd => PlayerState.maxHealth,
            PowerUp.statChange.healthBoost => PlayerState.currentHealth, PowerUp.statChange.arrowSpeed => PlayerState.arrowSpeed,
            PowerUp.statChange.swordRadius => PlayerState.swordRadius, _ => PlayerState.bowPierce,
        };
        foreach (PowerUp powerUp in powerUps)
        {
            float before = Stat(powerUp.stat);
            // The panel is reactivated before every click because a pick closes it;
            // GameObject.Find would not see it while it is inactive.
            Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == "LevelUp").SetActive(true);
            Play.Get<AddValuesToFrame>("Card2").powerUp = powerUp;
            Play.Run("click Frame2");
            // speed and swordRadius add valueChange as it is, and every other stat adds it
            // truncated to int; for example 1.5 adds 1.5 to speed but 1 to sword damage.
            Assert.Equal(before + (powerUp.stat == PowerUp.statChange.speed || powerUp.stat == PowerUp.statChange.swordRadius ? powerUp.valueChange : (int)powerUp.valueChange), Stat(powerUp.stat));
        }
        // After every upgrade the health bar must show both the healthAdd change in its max and
        // the healthBoost change in its value.
        Assert.Equal((4f, 6f), (Play.Get<Slider>("HealthBar").value, Play.Get<Slider>("HealthBar").maxValue));
    }

    [Fact]
    public void DeathShowsTheRecordAndLeadsBackToTheLobby()
    {
        Play.Open(2);
        (PlayerState.enemyDamage, PlayerState.soulCoins, PlayerState.soulsPerKill) = (5, 33, 2);
        (PlayerState.recordSwordKills, PlayerState.recordBowKills, PlayerState.recordSwordDamage, PlayerState.recordBowDamage) = (2, 1, 5, 4);
        EnemyAtThePlayer();
        // Enemy damage of 5 ends the player's health with one hit; the Record panel must appear
        // within 3 seconds with the 33 coins already saved to PlayerPrefs.
        Assert.True(Play.Until(() => Play.Active("Record"), 3));
        Assert.Equal(33, PlayerPrefs.GetInt("soulCoins"));
        Assert.Equal(("Kills:2", "Kills:1", "Damage:5", "Damage:4"), (Play.Text("SwordKills"), Play.Text("BowKills"), Play.Text("SwordDamage"), Play.Text("BowDamage")));
        // Totals are sums: kills 2 + 1 = 3 and damage 5 + 4 = 9; Souls shows 6, that is 3 kills
        // times 2 souls per kill.
        Assert.Equal(("3", "9", "Souls Collected: 6"), (Play.Text("TotalKills"), Play.Text("TotalDamage"), Play.Text("Souls")));
        Assert.Equal(Play.Text("Timer"), Play.Text("RecordTime"));
        // Play.Run returns text that names any scene load; Continue must lead to the Lobby within
        // 1.1 seconds, and the coins are kept.
        Assert.Contains("scene: Lobby", Play.Run("click RecordContinue", "wait 1.1"));
        Assert.Equal(33, PlayerState.soulCoins);
    }

    [Fact]
    public void PauseWorksInTheLevelToo()
    {
        Play.Open(2);
        Play.Run("key Escape", "wait 5");
        Assert.True(Play.Active("Pause"));
        Assert.Empty(Play.Enemies);
        // While paused for 5 seconds no enemy spawns and the timer stays at 00:00.
        Assert.Equal("00:00", Play.Text("Timer"));
        Assert.Contains("scene: MainMenu", Play.Run("click Leave"));
    }
}
