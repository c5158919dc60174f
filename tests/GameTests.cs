/*
 * Xunit tests that drive the game through the Play helper and assert on the GM that Play.Start
 * returns. Each test begins with Play.Start, advances the game by a given number of seconds with
 * Play.Wait, and acts through keys, buttons, pickups and missiles aimed at cities. The assertions
 * read objects by tag, the GM's fields and the score text. Many tests call NextLevel and then wait
 * one 1/60 s frame before asserting, so that level 1's settings are in place. Several set
 * spawnmaxlimit to 0, so attackers don't disturb what is being counted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void SetupRestoresCitiesWeaponAndTime()
    {
        GM gm = Play.Start();
        // A missile 0.6 above the first city should destroy it within 0.1 s, which leaves exactly
        // one citydead.
        Play.Missile(Play.Above(Play.Tagged("city")[0], 0.6f));
        Play.Wait(0.1f);
        Assert.Single(Play.Tagged("citydead"));
        // Pickup 6 moves the missile index to 2 and pickup 4 slows time, so the checks after Setup
        // show that both are undone: index 0, first crosshair shown, third hidden, timeScale 1.
        gm.Pickup(6);
        gm.Pickup(4);
        Play.Button("Setup");
        Assert.Empty(Play.Tagged("citydead"));
        Assert.Equal(6, Play.Tagged("city").Length);
        Assert.Equal(0, gm.PlayerMissileIndex);
        Assert.True(gm.playerPointerCrosshairs[0].activeSelf);
        Assert.False(gm.playerPointerCrosshairs[2].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(gm.gameovertext.activeSelf);
    }

    [Fact]
    public void WavesSpawnOnTheSpawnLayerInTheConeWhileTheCapAllows()
    {
        GM gm = Play.Start();
        int waves = gm.wavesremaining;
        // One spawnrate of waiting gives exactly one wave: one fewer remaining and spawnamount
        // attackers.
        Play.Wait(gm.spawnrate);
        Assert.Equal(waves - 1, gm.wavesremaining);
        Assert.Equal(gm.spawnamount, Play.Tagged("attacker").Length);

        gm.attack();
        // Only this call's spawns should still be above 7.9, so the first wave must already have
        // dropped below that height.
        GameObject[] fresh = Play.Tagged("attacker").Where(a => a.transform.position.y > 7.9f).ToArray();
        Assert.Equal(gm.spawnamount, fresh.Length);
        foreach (GameObject attacker in fresh)
        {
            Vector3 at = attacker.transform.position;
            Assert.Equal(7.95f, at.y, 3);
            // Each spawn is at height 7.95 and within 7.95 × 0.578 ≈ 4.595 of the vertical axis.
            Assert.True(new Vector3(at.x, 0f, at.z).magnitude <= 7.95f * 0.578f);
        }
        // over the cap: no wave and no count
        gm.attack();
        // With two waves out, the third call leaves 2 × spawnamount attackers and waves − 2
        // remaining.
        Assert.Equal(2 * gm.spawnamount, Play.Tagged("attacker").Length);
        Assert.Equal(waves - 2, gm.wavesremaining);

        // the last wave starts the next level, but not on level 0
        gm.spawnmaxlimit = 100;
        gm.wavesremaining = 1;
        gm.attack();
        // On level 0 the last wave leaves the level at 0, but from level 1 the same steps reach
        // level 2.
        Assert.Equal(0, gm.level);
        gm.NextLevel();
        Play.Wait(1f / 60f);
        gm.spawnmaxlimit = 100;
        gm.wavesremaining = 1;
        gm.attack();
        Assert.Equal(2, gm.level);
    }

    [Fact]
    public void EachLevelLoadsItsConfigAndAMismatchedWeightsLengthLogsAnError()
    {
        GM gm = Play.Start();
        // Level 1's values are read from the second config entry before NextLevel, so that each
        // copied field can be compared.
        loadlevelconfig config = gm.LevelConfigPrefab[1].GetComponent<loadlevelconfig>();
        gm.NextLevel();
        Play.Wait(1f / 60f);
        Assert.Equal(1, gm.level);
        Assert.Equal(config.spawnrate, gm.spawnrate);
        Assert.Equal(config.wavesremaining, gm.wavesremaining);
        Assert.Equal(config.thrust, gm.thrust);
        Assert.Same(config.attackMissileLinearPrefab, gm.attackMissileLinearPrefab);
        Assert.Equal(config.powerupweights, gm.powerupweights);
        Assert.Equal(config.powerupweights, gm.temppowerupweights);

        // Nine weights, where the other weight arrays here have ten, should be rejected with a
        // logged mismatch and leave level 1's weights in place.
        gm.LevelConfigPrefab[2].GetComponent<loadlevelconfig>().powerupweights = new int[9];
        string log = Play.Output(() =>
        {
            gm.NextLevel();
            Play.Wait(1f / 60f);
        });
        Assert.Contains("array size mismatch", log);
        Assert.Equal(config.powerupweights, gm.powerupweights);

        // past level 10 the settings stay
        gm.level = 10;
        gm.spawnrate = 1.5f;
        gm.NextLevel();
        Play.Wait(1f / 60f);
        Assert.Equal(11, gm.level);
        Assert.Equal(1.5f, gm.spawnrate);
    }

    [Fact]
    public void MKeyDropsThreeChainsOrOneEmpTwentySecondsLater()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Play.Key(KeyCode.M);
        // The drop must land between 19.8 and 20.2 s after M.
        Play.Wait(19.8f);
        Assert.Empty(Play.Tagged("drop"));
        Play.Wait(0.4f);
        int[] ids = Play.Tagged("drop").Select(d => d.GetComponent<powerup>().id).ToArray();
        // The message lists the ids that actually dropped if the check fails.
        Assert.True(ids.SequenceEqual(new[] { 9, 9, 9 }) || ids.SequenceEqual(new[] { 8 }), string.Join(",", ids));
    }

    [Fact]
    public void ScoreTextShowsScoreAndAmmoThenLevelAndWavesOrTheDebugWeights()
    {
        GM gm = Play.Start();
        // The text starts with a newline: score 0 and 45 ammo.
        Assert.Equal("\nScore - 0\nAmmo - 45", gm.livesText.text);
        gm.Bang();
        gm.NextLevel();
        Play.Wait(0.1f);
        // One Bang adds 100 to the score, and level 1 shows 5 waves remaining.
        Assert.EndsWith("\n\nScore - 100\nAmmo - 45\nLevel - 1\nWaves Remaining - 5", gm.livesText.text);
        gm.debug_mode = true;
        Play.Wait(0.1f);
        Assert.StartsWith("---DEBUG MODE---", gm.livesText.text);
        // In debug mode the weights are shown as percentages with one decimal.
        Assert.Contains("-reload ammo - 20.0%", gm.livesText.text);
        Assert.Contains("-lightning - 5.0%", gm.livesText.text);
    }

    [Fact]
    public void NoCityLeftIsGameOverAndResetGameStartsOver()
    {
        GM gm = Play.Start();
        foreach (GameObject city in Play.Tagged("city"))
        {
            Play.Missile(Play.Above(city, 0.6f));
        }
        Play.Wait(0.2f);
        Assert.True(gm.gameovertext.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // With time stopped at game over, Space must launch no player projectile.
        Play.Key(KeyCode.Space);
        Assert.Empty(Play.All<player_projectile>());

        Play.Button("ResetGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Intro"));
        Assert.True(GM.instance == null);
    }

    [Fact]
    public void SmartWeightsFavourReloadOnLowAmmoAndRebuildOnOneCity()
    {
        GM gm = Play.Start();
        gm.NextLevel();
        Play.Wait(1f / 60f);
        gm.spawnmaxlimit = 0;
        // A copy of level 1's weights, kept to check that they are restored later.
        int[] level = gm.temppowerupweights.ToArray();
        turret[] guns = Play.All<turret>();
        // 34 shots spread across the three turrets; from 45, these and the Space shot leave
        // TotalAmmo at 10.
        for (int i = 0; i < 34; i++)
        {
            guns[i % 3].Fire();
        }
        Play.Wait(gm.FireDelay + 0.1f);
        Play.Key(KeyCode.Space);
        Assert.Equal(10, gm.TotalAmmo);
        // Low ammo turns the weights into 80 for reload (index 0), 10 for shields and 10 for
        // rebuild.
        Assert.Equal(new[] { 80, 10, 10, 0, 0, 0, 0, 0, 0, 0 }, gm.powerupweights);

        GameObject[] cities = Play.Tagged("city");
        for (int i = 1; i < cities.Length; i++)
        {
            Play.Missile(Play.Above(cities[i], 0.6f));
        }
        Play.Wait(0.2f);
        // With one city left, the expected weights come from the level's weights rather than the
        // low-ammo ones: reload 0, rebuild equal to the sum of the other eight, and the rest
        // unchanged.
        int[] rebuild = level.ToArray();
        rebuild[0] = 0;
        rebuild[2] = level.Sum() - level[0] - level[2];
        Assert.Equal(rebuild, gm.powerupweights);

        // A reload and then a rebuild lift both conditions, so the level's weights come back.
        gm.Pickup(0);
        gm.Pickup(2);
        Play.Wait(0.1f);
        Assert.Equal(level, gm.powerupweights);
    }

    [Fact]
    public void WeightedRollNeverPicksAZeroWeightAndNothingOnLevelZero()
    {
        GM gm = Play.Start();
        // On level 0 a roll drops nothing.
        gm.rollpowerup();
        Assert.Empty(Play.Tagged("drop"));
        gm.NextLevel();
        Play.Wait(1f / 60f);
        // an inner weight, and the last one that the roll falls through to
        foreach (int pick in new[] { 3, 9 })
        {
            for (int i = 0; i < gm.powerupweights.Length; i++)
            {
                gm.powerupweights[i] = i == pick ? 1 : 0;
            }
            gm.rollpowerup();
            Assert.Equal(pick, Play.Tagged("drop").Last().GetComponent<powerup>().id);
        }
    }

    [Fact]
    public void PowerupsDropFromLevelOneFallAndAreTakenByThePointer()
    {
        GM gm = Play.Start();
        gm.NextLevel();
        Play.Wait(1f / 60f);
        gm.spawnmaxlimit = 0;
        // At a rate of 1 the first timed drop must appear between 19.5 and 21.1 s.
        gm.powerupspawnrate = 1f;
        Play.Wait(19.5f);
        Assert.Empty(Play.Tagged("drop"));
        Play.Wait(1.6f);
        GameObject drop = Play.Tagged("drop").First();
        float y = drop.transform.position.y;
        Play.Wait(1f);
        // In one second the drop falls by powerupdropspeed, checked to one decimal.
        Assert.Equal(y - gm.powerupdropspeed, drop.transform.position.y, 1);
        // Moved down to height 0.2, the drop should be gone within a second.
        drop.transform.position = new Vector3(0f, 0.2f, 0f);
        Play.Wait(1f);
        Assert.True(drop == null);

        // touched by the pointer: its id applies and its label stays and animates
        gm.powerupspawnrate = 1000f;
        gm.powerup(1);
        GameObject shields = Play.Tagged("drop").Last();
        Transform label = shields.transform.Find("GUI").Find("Line (1)").Find("New Text");
        shields.transform.position = GameObject.Find("mouse3Dpointer").transform.position;
        Play.Wait(0.1f);
        Assert.True(shields == null);
        // The shields pickup gives one shield per city, six while all cities stand.
        Assert.Equal(6, Play.Tagged("shield").Length);
        // The label is moved under boardscale, so it outlives the drop, rises, and is removed
        // within 2.5 s.
        Assert.Same(GameObject.Find("boardscale").transform, label.parent);
        Assert.True(label.GetComponent<animatetxt>().enabled);
        float labelY = label.position.y;
        Play.Wait(0.5f);
        Assert.True(label.position.y > labelY);
        Play.Wait(2f);
        Assert.True(label == null);

        // a rebuild with no dead city rerolls
        for (int i = 0; i < gm.powerupweights.Length; i++)
        {
            gm.powerupweights[i] = i == 9 ? 1 : 0;
        }
        // With weight only on 9 and no dead city, a rebuild drop is replaced by an id 9 drop.
        gm.powerup(2);
        Play.Wait(2f / 60f);
        Assert.DoesNotContain(2, Play.Tagged("drop").Select(d => d.GetComponent<powerup>().id));
        Assert.Equal(9, Play.Tagged("drop").Last().GetComponent<powerup>().id);
    }

    [Fact]
    public void EachPowerupIdAppliesItsEffect()
    {
        GM gm = Play.Start();
        gm.NextLevel();
        Play.Wait(1f / 60f);
        gm.spawnmaxlimit = 0;
        turret[] guns = Play.All<turret>();
        guns[0].Fire();
        Play.Wait(1f / 60f);
        // After one shot, pickup 0 brings the ammo objects back to 45 and readies the turret.
        gm.Pickup(0);
        Play.Wait(1f / 60f);
        Assert.Equal(45, Play.Tagged("ammo").Length);
        Assert.True(guns[0].ReadyToFire);

        // rebuild: the dead city nearest the pointer
        GameObject[] cities = Play.Tagged("city");
        Vector3 near = cities[0].transform.position, far = cities[3].transform.position;
        Play.Missile(Play.Above(cities[0], 0.6f));
        Play.Missile(Play.Above(cities[3], 0.6f));
        Play.Wait(0.2f);
        // With cities 0 and 3 dead, aiming at city 0 makes the rebuild restore city 0 and leave
        // city 3 as the only citydead.
        Play.Aim(near);
        gm.Pickup(2);
        Play.Wait(1f / 60f);
        Play.Near(far, Play.Tagged("citydead").Single().transform.position);
        Assert.Contains(Play.Tagged("city"), c => Vector3.Distance(c.transform.position, near) < 0.01f);

        gm.Pickup(1);
        Play.Wait(1f / 60f);
        // Five shields: six cities less the dead city 3.
        Assert.Equal(5, Play.Tagged("shield").Length);

        gm.Pickup(3);
        // Rapid fire lasts slowtimeduration, then the turrets' delay returns to FireDelay.
        Assert.All(guns, g => Assert.Equal(gm.RapidFireDelay, g.Delay));
        Play.Wait(gm.slowtimeduration + 0.1f);
        Assert.All(guns, g => Assert.Equal(gm.FireDelay, g.Delay));

        gm.Pickup(4);
        Assert.Equal(gm.slowtimespeed, Time.timeScale);
        Play.Wait(gm.slowtimeduration + 0.1f);
        Assert.Equal(1f, Time.timeScale);

        // Pickups 5 to 9 set the missile index to 1 to 5; 6 and 7 also set the lock distance, and
        // after slowtimeduration the index falls back to 0.
        gm.Pickup(5);
        Assert.Equal(1, gm.PlayerMissileIndex);
        gm.Pickup(6);
        Assert.Equal(2, gm.PlayerMissileIndex);
        Assert.Equal(gm.HomerMissileLockDist, gm.LockDist);
        gm.Pickup(7);
        Assert.Equal(3, gm.PlayerMissileIndex);
        Assert.Equal(gm.SnipeLockDist, gm.LockDist);
        Play.Wait(gm.slowtimeduration + 0.1f);
        Assert.Equal(0, gm.PlayerMissileIndex);
        gm.Pickup(8);
        Assert.Equal(4, gm.PlayerMissileIndex);
        gm.Pickup(9);
        Assert.Equal(5, gm.PlayerMissileIndex);
    }
}
