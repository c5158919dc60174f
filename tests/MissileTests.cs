/*
 * Checks enemy missiles, player shots, the crosshair beams and the turrets in the running game,
 * with each test starting from Play.Start at level 0. Most tests set spawnmaxlimit to 0 before
 * placing their own missiles. Play.Missile with still set zeroes thrust and variance and bypasses
 * the GM thrust, so each collision happens where the test puts the missile. Play.Boom drops a
 * player explosion at a point, Play.Aim moves the pointer to a board point and Play.Key fires with
 * Space for one frame. Tag counts from Play.Tagged are the main evidence of what a collision did.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissileTests
{
    [Fact]
    public void MissileFliesStraightOrByForceAtACityOrAtItsChainpointsTarget()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Vector3[] cities = Play.Tagged("city").Select(c => c.transform.position).ToArray();
        Vector3 start = new Vector3(0f, 6f, 0f);
        projectile straight = Play.Missile(start);
        Play.Wait(1f);
        Assert.Contains(straight.target, cities);
        // After one second the missile lies thrust units along the straight line from its start
        // toward its target, so a straight missile covers thrust units a second.
        Play.Near(start + (straight.target - start).normalized * straight.thrust, straight.transform.position, 0.05f);

        // The level 5 missile is pushed by force instead: half a second later it is faster, and
        // its velocity still points toward its target.
        Rigidbody forced = Play.Missile(start, false, 5).GetComponent<Rigidbody>();
        Play.Wait(0.5f);
        float speed = forced.velocity.magnitude;
        Play.Wait(0.5f);
        Assert.True(forced.velocity.magnitude > speed);
        Assert.True(Vector3.Dot(forced.velocity, forced.GetComponent<projectile>().target - forced.transform.position) > 0f);

        // The level 8 prefab carries a chainpoint that, within two frames, has three projectile
        // children, and each child takes the chainpoint's target and thrust.
        chainpoint point = Play.Spawn(gm.LevelConfigPrefab[8].GetComponent<loadlevelconfig>().attackMissileLinearPrefab, start).GetComponent<chainpoint>();
        Play.Wait(2f / 60f);
        projectile[] group = point.GetComponentsInChildren<projectile>();
        Assert.Equal(3, group.Length);
        Assert.All(group, p => Assert.Equal(point.target, p.target));
        Assert.All(group, p => Assert.Equal(point.thrust, p.thrust));
    }

    [Fact]
    public void MissileMeetsEachTagAsItsRuleSays()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        GameObject[] cities = Play.Tagged("city");
        Vector3 hit = cities[0].transform.position;
        // the spawn layer and other attackers are passed through
        projectile a = Play.Missile(new Vector3(0f, 7.95f, 0f), true);
        projectile b = Play.Missile(new Vector3(0.1f, 7.95f, 0f), true);
        // A still missile 0.6 above the first city kills it: five live cities remain, and one dead
        // city sits where it stood.
        Play.Missile(Play.Above(cities[0], 0.6f), true);
        Play.Missile(new Vector3(0f, 0.05f, -3.5f), true);
        Play.Wait(0.1f);
        Assert.True(a != null && b != null);
        Assert.Equal(5, Play.Tagged("city").Length);
        GameObject dead = Play.Tagged("citydead").Single();
        Play.Near(hit, dead.transform.position);
        Play.Missile(Play.Above(dead, 0.15f), true);
        Play.Wait(0.1f);
        // the city, the ground and the dead city remove the missile without an explosion
        Assert.Equal(2, Play.Tagged("attacker").Length);
        Assert.Single(Play.Tagged("citydead"));
        Assert.Empty(Play.Tagged("explode"));

        // After Pickup(1) four objects carry the shield tag, and a missile placed 1.25 above the
        // second city leaves all five live cities standing.
        gm.Pickup(1);
        Play.Missile(Play.Above(cities[1], 1.25f), true);
        Play.Wait(0.1f);
        Assert.Equal(4, Play.Tagged("shield").Length);
        Assert.Equal(5, Play.Tagged("city").Length);

        // an explosion scores 100 and 100 more a chain step, and chains on with its shot's id
        explode boom = Play.Boom(new Vector3(-3f, 3f, -3f));
        boom.missileID = 7;
        boom.chainCount = 2;
        Play.Missile(new Vector3(-3f, 3f, -3f), true);
        Play.Wait(0.1f);
        // With chainCount set to 2 the score is 100 + 2 × 100 = 300.
        Assert.Equal(300, gm.score);
        // The missile's own explosion is the other explode object, and it carries the hitting
        // explosion's id 7 and a chain count one higher.
        explode chained = Play.All<explode>().Single(e => e != boom);
        Assert.Equal(7, chained.missileID);
        Assert.Equal(3, chained.chainCount);

        // any other tag explodes the missile
        GameObject wall = new GameObject("Wall");
        wall.transform.position = new Vector3(3f, 3f, -3f);
        wall.AddComponent<BoxCollider>();
        Play.Missile(wall.transform.position, true);
        Play.Wait(0.1f);
        // The three explosions are the two from the chain plus the wall's, and the score stays at
        // 300, so a wall hit scores nothing by itself.
        Assert.Equal(3, Play.Tagged("explode").Length);
        Assert.Equal(300, gm.score);
    }

    [Fact]
    public void TutorialMissileShowsItsPreviewRebuildsACityAndAdvancesAtScores()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Play.Missile(Play.Above(Play.Tagged("city")[0], 0.6f));
        Play.Wait(0.1f);
        Assert.Single(Play.Tagged("citydead"));
        // A level 0 missile is the tutorial one: within two frames the dead city is rebuilt and a
        // single preview appears.
        projectile tutorial = Play.Missile(new Vector3(0f, 5f, 0f), true, 0);
        Play.Wait(2f / 60f);
        Assert.Empty(Play.Tagged("citydead"));
        Assert.Single(Play.All<previewprefab>());

        // From 200, one hit on the tutorial missile gives 300, which sets spawnmaxlimit and
        // spawnamount to 2 while the game stays at level 0; from 400 a second tutorial hit moves
        // the game to level 1.
        gm.score = 200;
        Play.Boom(tutorial.transform.position);
        Play.Wait(0.1f);
        Assert.Equal(300, gm.score);
        Assert.Equal(2, gm.spawnmaxlimit);
        Assert.Equal(2, gm.spawnamount);
        Assert.Equal(0, gm.level);
        gm.score = 400;
        Play.Boom(Play.Missile(new Vector3(2f, 5f, 0f), true, 0).transform.position);
        Play.Wait(0.1f);
        Assert.Equal(1, gm.level);
    }

    [Fact]
    public void FireLaunchesTheWeaponFromTheNearestReadyTurretAndSpendsARoundAfterLevelZero()
    {
        GM gm = Play.Start();
        Play.Key(KeyCode.Space);
        player_projectile shot = Play.All<player_projectile>().Single();
        // The shot starts at the position of the only turret that is no longer ready, so that
        // turret launched it.
        Play.Near(Play.All<turret>().Single(t => !t.ReadyToFire).transform.position, shot.transform.position);
        Assert.Equal(1, shot.missileID);
        // At level 0 the shot leaves 45 ammo objects; after NextLevel a mouse click drops both the
        // ammo objects and TotalAmmo to 44.
        Assert.Equal(45, Play.Tagged("ammo").Length);
        Play.Wait(0.5f);
        Assert.Equal(1, Play.All<explode>().Single().missileID);

        gm.NextLevel();
        UnityEngine.Input.mouseDown = true;
        Play.Wait(1f / 60f);
        // Shot ids keep counting across shots, so the second shot carries id 2.
        Assert.Equal(2, Play.All<player_projectile>().Single().missileID);
        Assert.Equal(44, Play.Tagged("ammo").Length);
        Assert.Equal(44, gm.TotalAmmo);

        // the EMP shot falls back to the plain weapon after one shot
        gm.Pickup(8);
        Play.Key(KeyCode.Space);
        // Pickup(8) makes the next shot the EMPMissile weapon, and PlayerMissileIndex then reads 0
        // again.
        Assert.StartsWith("EMPMissile", Play.All<player_projectile>().Last().gameObject.name);
        Assert.Equal(0, gm.PlayerMissileIndex);
    }

    [Fact]
    public void ShotFliesToThePointerAtLaunchAndHomingLocksWithinLockDist()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        // Play.Aim maps board x and z to pixels as (x + 4) × 240 and (z + 4) × 135, so (-2, 0, 2)
        // becomes pixel (480, 810).
        Play.Aim(new Vector3(-2f, 0f, 2f));
        Play.Key(KeyCode.Space);
        Play.Aim(new Vector3(2f, 0f, -2f));
        Play.Wait(0.6f);
        // Moving the pointer after launch does not steer the shot: it explodes over the
        // launch-time point at height 1.5.
        Play.Near(new Vector3(-2f, 1.5f, 2f), Play.All<explode>().Single().transform.position);

        // LockDist is compared with squared distances: 2.4 away locks, 2.7 away does not
        gm.Pickup(6);
        Vector3 pointer = GameObject.Find("mouse3Dpointer").transform.position;
        // 2.4 squared is 5.76 and 2.7 squared is 7.29, so the outcomes put LockDist between these
        // two values.
        projectile near = Play.Missile(pointer + new Vector3(0f, 2.4f, 0f), true);
        Play.Key(KeyCode.Space);
        Play.Wait(1f);
        Assert.True(near == null);
        Assert.Equal(100, gm.score);
        projectile far = Play.Missile(pointer + new Vector3(2.7f, 0f, 0f), true);
        Play.Key(KeyCode.Space);
        Play.Wait(1f);
        Assert.True(far != null);
        Assert.Equal(100, gm.score);
    }

    [Fact]
    public void BeamsLinkTheCrosshairToTheNearestReadyTurretAndDrop()
    {
        GM gm = Play.Start();
        gm.spawnmaxlimit = 0;
        Play.Aim(new Vector3(0.5f, 0f, -1f));
        Vector3 crosshair = gm.PlayerCrosshair.position;
        // Turrets ordered by squared distance to the crosshair give the order in which the red
        // beam should pick them.
        turret[] byDistance = Play.All<turret>().OrderBy(t => (t.transform.position - crosshair).sqrMagnitude).ToArray();
        Play.Near(crosshair, gm.PlayerCrosshairBeam.GetPosition(0));
        Play.Near(byDistance[0].transform.position, gm.PlayerCrosshairBeam.GetPosition(1));
        Play.Near(crosshair, gm.PlayerCrosshairBeamGreen.GetPosition(1));
        Play.Key(KeyCode.Space);
        // After one shot the nearest turret is busy and the beam moves on to the second nearest;
        // after two more shots no turret is ready and the beam ends on the crosshair itself.
        Play.Near(byDistance[1].transform.position, gm.PlayerCrosshairBeam.GetPosition(1));
        Play.Key(KeyCode.Space);
        Play.Key(KeyCode.Space);
        Play.Near(crosshair, gm.PlayerCrosshairBeam.GetPosition(1));

        gm.powerup(0);
        Play.Wait(1f / 60f);
        // With no drop, the green beam's end sits on the crosshair; once powerup(0) spawns a drop,
        // that end reaches the drop.
        Play.Near(Play.Tagged("drop").Single().transform.position, gm.PlayerCrosshairBeamGreen.GetPosition(1));
        Play.Near(crosshair, gm.PlayerCrosshairBeamGreen.GetPosition(0));
    }

    [Fact]
    public void TurretShowsItsAmmoWaitsItsDelayAndStopsAfterTheLastRound()
    {
        GM gm = Play.Start();
        gm.NextLevel();
        Play.Wait(1f / 60f);
        turret gun = Play.All<turret>()[0];
        // The turret's colour is read from the renderer three parents up, through the
        // _bLayerColorA shader property.
        Renderer look = gun.transform.parent.parent.parent.GetComponent<Renderer>();
        // After NextLevel the ammo objects number 3 × gm.Ammo, and one of them sits at offset
        // (0.4, 0.5, 0.2) from this turret.
        Assert.Equal(3 * gm.Ammo, Play.Tagged("ammo").Length);
        Assert.Contains(Play.Tagged("ammo"), a => Vector3.Distance(a.transform.position, gun.transform.position + new Vector3(0.4f, 0.5f, 0.2f)) < 0.01f);
        Assert.Equal(gun.ActiveColorA, look.material.GetColor("_bLayerColorA"));

        gun.Fire();
        // Halfway through the delay the turret is not ready, shrunk to 0.6 and inactive-coloured;
        // once the delay has passed it is ready again at scale 1.2.
        Play.Wait(gm.FireDelay / 2f);
        Assert.False(gun.ReadyToFire);
        Assert.Equal(0.6f, gun.transform.localScale.x, 2);
        Assert.Equal(gun.InactiveColorA, look.material.GetColor("_bLayerColorA"));
        Play.Wait(gm.FireDelay / 2f + 0.1f);
        Assert.True(gun.ReadyToFire);
        Assert.Equal(1.2f, gun.transform.localScale.x, 3);

        // Firing the remaining gm.Ammo - 1 rounds empties this turret, so it stays not ready and
        // loses its gm.Ammo ammo objects until Reload restores both within a frame.
        for (int i = 1; i < gm.Ammo; i++)
        {
            gun.Fire();
        }
        Play.Wait(gm.FireDelay + 0.1f);
        Assert.False(gun.ReadyToFire);
        Assert.Equal(2 * gm.Ammo, Play.Tagged("ammo").Length);
        gun.Reload();
        Play.Wait(1f / 60f);
        Assert.True(gun.ReadyToFire);
        Assert.Equal(3 * gm.Ammo, Play.Tagged("ammo").Length);
    }
}
