/*
 * Builds the one game scene in code for the host. The prefabs come first, and the host keeps them
 * out of the scene; then come the board, cities, ground, pointer, game manager, turrets and intro
 * objects that refer to them. Everything is wired by plain references, so each prefab must exist
 * before the object that holds it, and Solid reads the shared blank material, which is set first.
 * Build runs inside the host's scene load, so no component wakes until it returns. The objects
 * listed in EnableInOrder are left inactive and wake only when something later activates them.
 */
using PrimitivePlus;
using TiltFive;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene1 built in code, in place of the Unity scene file: the objects and values that the scripts
/// look up or read, and the prefabs they instantiate. Art is a blank placeholder: one empty Material,
/// AudioSources with no clip.
/// </summary>
public static class Scene1
{
    /// <summary>
    /// One Material shared by every renderer; Renderer.material hands a renderer its own copy the
    /// first time a script asks for it.
    /// </summary>
    static Material blank;

    public static void Register()
    {
        Host.AddScene("Scene1", Build);
    }

    static void Build()
    {
        blank = new Material { name = "Blank" };

        /***** prefabs, outside the scene until instantiated *****/
        GameObject playerBoom = Explosion("Explosion", 1.5f);
        // Each explosion prefab is a unit box scaled up, so EMPExplosion's box is 4 units across
        // against 1.5 for the player's Explosion.
        GameObject empBoom = Explosion("EMPExplosion", 4f);
        GameObject chainBoom = Explosion("ChainExplosion", 2.5f);
        GameObject attackerBoom = Explosion("MissileExplosion", 1f);
        GameObject cityPrefab = City(Prefab("City", "city"));
        // The lift puts the bottom of each box on the object's origin at scale 1: the dead city's
        // 0.1-high box spans y 0 to 0.1, and the shield's 1.2 cube spans y 0 to 1.2.
        GameObject deadCity = Solid(Prefab("CityDead", "citydead"), new Vector3(0.8f, 0.1f, 0.8f), 0.05f);
        GameObject shield = Solid(Prefab("Shield", "shield"), new Vector3(1.2f, 1.2f, 1.2f), 0.6f);
        // A zero size gives a mesh with no collider, as for the ammo indicator and preview here.
        GameObject ammo = Solid(Prefab("AmmoIndicator", "ammo"), Vector3.zero);
        GameObject preview = Solid(Prefab("PreviewPrefab"), Vector3.zero);
        preview.AddComponent<previewprefab>();

        GameObject tutorialMissile = Attacker(Prefab("TutorialMissile", "attacker"), attackerBoom, deadCity);
        tutorialMissile.GetComponent<projectile>().preview = true;
        tutorialMissile.GetComponent<projectile>().PreviewPrefab = preview;
        GameObject missile = Attacker(Prefab("Missile", "attacker"), attackerBoom, deadCity);
        GameObject forceMissile = Attacker(Prefab("ForceMissile", "attacker"), attackerBoom, deadCity);
        forceMissile.GetComponent<projectile>().linear = false;
        // three missiles flying together at the first city
        GameObject chainMissiles = Prefab("ChainMissiles");
        // The group's target is city 0's position, (2.5, 0, 0) from CityPosition.
        chainMissiles.AddComponent<chainpoint>().target = CityPosition(0);
        for (int i = -1; i <= 1; i++)
        {
            // Three missiles side by side at x = -0.4, 0 and 0.4 under the group, each an attacker
            // with chainpoint set.
            Attacker(Make("ChainMissile", chainMissiles, new Vector3(i * 0.4f, 0f, 0f), "attacker"), attackerBoom, deadCity).GetComponent<projectile>().chainpoint = true;
        }

        string[] shotNames = { "PlayerMissile", "FastMissile", "HomingMissile", "SnipeMissile", "EMPMissile", "ChainMissile" };
        GameObject[] shots = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            shots[i] = Solid(Prefab(shotNames[i]), Vector3.zero);
            // Shot 4 (EMPMissile) gets the EMP explosion, shot 5 (ChainMissile) the chain
            // explosion, and the other four the player explosion.
            shots[i].AddComponent<player_projectile>().explosion = i == 4 ? empBoom : i == 5 ? chainBoom : playerBoom;
        }
        // FastMissile alone sets its own thrust of 25 and BypassGmThrust; HomingMissile and
        // SnipeMissile are the two homers.
        shots[1].GetComponent<player_projectile>().BypassGmThrust = true;
        shots[1].GetComponent<player_projectile>().thrust = 25f;
        shots[2].GetComponent<player_projectile>().Homer = true;
        shots[3].GetComponent<player_projectile>().Homer = true;

        string[] labels = { "RELOAD", "SHIELDS", "REBUILD", "RAPID FIRE", "SLO-MO", "FAST FIRE", "HOMER", "SNIPE", "EMP", "LIGHTNING" };
        GameObject[] powerups = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Prefab names and ids run 0 to 9 in the same order as labels, so id 2 is REBUILD, the
            // only one given rebuildpowerup below.
            powerups[i] = Solid(Prefab("Powerup" + i, "drop"), Vector3.zero);
            powerups[i].AddComponent<powerup>().id = i;
            powerups[i].AddComponent<sinerotate_y>();
            // The label is New Text under Line (1) under GUI, with Line (1) raised 0.4 above the
            // powerup.
            GameObject label = Make("New Text", Make("Line (1)", Make("GUI", powerups[i], Vector3.zero), new Vector3(0f, 0.4f, 0f)), Vector3.zero);
            label.AddComponent<Text>().text = labels[i];
            label.AddComponent<animatetxt>().enabled = false;
        }
        powerups[2].AddComponent<rebuildpowerup>();

        GameObject[] levels = new GameObject[11];
        for (int i = 0; i <= 10; i++)
        {
            levels[i] = Prefab("LevelConfig" + i);
            loadlevelconfig config = levels[i].AddComponent<loadlevelconfig>();
            config.levelnum = i;
            // Ten weights, one per powerup id, adding to 100: RELOAD 20, EMP and LIGHTNING 5 each,
            // the rest 10.
            config.powerupweights = new int[] { 20, 10, 10, 10, 10, 10, 10, 10, 5, 5 };
            // Values change linearly with the level. For level 3 they are: powerup spawn rate 24,
            // spawn max 7, spawn amount 2 + 3/3 = 3 (integer division), spawn rate 6.8, thrust
            // 0.84 and 7 waves. Level 10 ends at spawn rate 4, powerup spawn rate 10 and spawn
            // amount 5.
            config.powerupspawnrate = 30f - i * 2f;
            config.spawnmaxlimit = 4 + i;
            config.spawnamount = 2 + i / 3;
            config.spawnrate = 8f - i * 0.4f;
            config.thrust = 0.6f + i * 0.08f;
            config.variance = 0.2f;
            config.wavesremaining = 4 + i;
            // Level 0 has no attacker prefab, levels 1 to 4 use the plain missile, 5 to 7 the
            // force missile, and 8 to 10 the chain group.
            config.attackMissileLinearPrefab = i == 0 ? null : i < 5 ? missile : i < 8 ? forceMissile : chainMissiles;
        }

        /***** the scene *****/
        GameObject board = Make("Tilt Five Game Board", null, Vector3.zero);
        board.transform.localScale = Vector3.one * 0.1f;
        board.AddComponent<GameBoard>();
        Make("Tilt Five Camera", null, new Vector3(0f, 8f, -8f));
        GameObject boardscale = Make("boardscale", null, Vector3.zero);
        GameObject wand = Make("WandController", null, new Vector3(0f, 1f, -3f));
        wand.AddComponent<wandboardcontrol>().TiltFiveGameboard = board.GetComponent<GameBoard>();
        wand.GetComponent<wandboardcontrol>().BoardScale = boardscale;

        GameObject cities = Make("Cities", null, Vector3.zero);
        cities.AddComponent<SimpleMeshCombineMaster>();
        for (int i = 0; i < 6; i++)
        {
            // Six scene cities 60 degrees apart on a 2.5 radius, with the same box as the city
            // prefab (0.8 by 0.5 by 0.8, spanning y 0 to 0.5).
            City(Make("City", cities, CityPosition(i), "city"));
        }
        // The ground's 40 by 1 by 40 box is lowered 0.5, so its top is at y 0, where the city
        // boxes start.
        GameObject ground = Solid(Make("boundary_ground", null, Vector3.zero, "ground"), new Vector3(40f, 1f, 40f), -0.5f);
        GameObject spawn = Make("SpawnBinding", null, new Vector3(0f, 8f, 0f), "spawn");
        // NameToLayer gives the spawn box a layer of its own, so a raycast masked to that layer
        // hits only this box.
        spawn.layer = LayerMask.NameToLayer("spawn_binding");
        spawn.AddComponent<BoxCollider>().size = new Vector3(20f, 0.1f, 20f);

        GameObject plane = Make("PointerPlane", null, new Vector3(0f, 1.5f, 0f));
        plane.AddComponent<script3Dpointer>();
        Make("pointerQuad", plane, Vector3.zero).transform.localScale = new Vector3(8f, 8f, 1f);
        GameObject pointer = Make("mouse3Dpointer", null, new Vector3(0f, 1.5f, 0f), "pointer");
        // Six crosshairs, as many as the shot prefabs, all at the pointer's origin with a mesh but
        // no collider.
        GameObject[] crosshairs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            crosshairs[i] = Solid(Make("Crosshair" + i, pointer, Vector3.zero), Vector3.zero);
            crosshairs[i].AddComponent<sinerotate_z>();
        }

        GameObject hud = Make("HUD", null, Vector3.zero);
        GameObject gmObject = Make("GM", null, Vector3.zero);
        GM gm = gmObject.AddComponent<GM>();
        gm.livesText = Make("LivesText", hud, Vector3.zero).AddComponent<Text>();
        gm.gameovertext = Make("GameOverText", hud, Vector3.zero);
        gm.gameovertext.AddComponent<Text>().text = "GAME OVER";
        gm.gameovertext.SetActive(false);
        gm.madchainobject = Make("MadChain", null, Vector3.zero);
        gm.madchainobject.AddComponent<madchain>();
        gm.madchainobject.SetActive(false);
        gm.PlayerCrosshairBeam = Make("BeamRed", gmObject, Vector3.zero).AddComponent<LineRenderer>();
        gm.PlayerCrosshairBeamGreen = Make("BeamGreen", gmObject, Vector3.zero).AddComponent<LineRenderer>();
        gm.playerMissilePrefab = shots;
        gm.playerPointerCrosshairs = crosshairs;
        gm.PowerupPrefab = powerups;
        gm.LevelConfigPrefab = levels;
        gm.cityprefab = cityPrefab;
        gm.citydeadprefab = deadCity;
        gm.shieldPrefab = shield;
        gm.attackMissileLinearPrefab = tutorialMissile;
        // Two separate arrays with the same values, so a change to one leaves the other as it is.
        gm.powerupweights = new int[] { 20, 10, 10, 10, 10, 10, 10, 10, 5, 5 };
        gm.temppowerupweights = new int[] { 20, 10, 10, 10, 10, 10, 10, 10, 5, 5 };

        GameObject turrets = Make("Turrets", null, Vector3.zero);
        for (int i = 0; i < 3; i++)
        {
            // Three bases 120 degrees apart on a 1.2 radius around the centre, the first turned 90
            // degrees.
            GameObject turretBase = Solid(Make("TurretBase", turrets, Quaternion.Euler(0f, 90f + i * 120f, 0f) * new Vector3(1.2f, 0f, 0f)), Vector3.zero);
            turretBase.AddComponent<PrimitivePlusMaterial>();
            // The head sits 0.3 up under Mount and Swivel; it is the object tagged turret and
            // carrying the turret script.
            GameObject head = Solid(Make("Turret", Make("Swivel", Make("Mount", turretBase, Vector3.zero), Vector3.zero), new Vector3(0f, 0.3f, 0f), "turret"), Vector3.zero);
            head.AddComponent<rotate_towards_crosshair>();
            turret gun = head.AddComponent<turret>();
            gun.ammoIndicatorPrefab = ammo;
            gun.ActiveColorA = gun.ActiveColorB = gun.ActiveColorC = new Color(0f, 1f, 0f);
            gun.InactiveColorA = gun.InactiveColorB = gun.InactiveColorC = new Color(1f, 0f, 0f);
        }

        GameObject introObject = Make("Intro", null, Vector3.zero);
        intro startup = introObject.AddComponent<intro>();
        startup.Music = introObject.AddComponent<AudioSource>();
        startup.StartSound = Make("StartSound", introObject, Vector3.zero);
        startup.StartSound.AddComponent<AudioSource>();
        // StartSound starts inactive, so its AudioSource does not play on Awake until the object
        // is activated.
        startup.StartSound.SetActive(false);
        startup.GameBoard = board;
        startup.WandController = wand;
        startup.GameLogo = Solid(Make("GameLogo", introObject, new Vector3(0f, 3f, 0f)), Vector3.zero);
        startup.GameLogo.AddComponent<sinerotate_x>();
        GameObject bootText = Make("BootText", startup.GameLogo, new Vector3(0f, -1f, 0f));
        bootText.AddComponent<Text>();
        // The boot text's AudioSource serves as its teletype beep; its object is active at load,
        // so it starts playing then, as Music does.
        bootText.AddComponent<teletype>().beep = bootText.AddComponent<AudioSource>();
        startup.PressToStart = Make("PressToStart", introObject, new Vector3(0f, 1f, 0f));
        startup.PressToStart.AddComponent<Text>().text = "PRESS TRIGGER TO START";
        startup.PressToStart.SetActive(false);
        // cities before GM, the pointer before its plane, GM and the pointer before the turrets
        startup.EnableInOrder = new GameObject[] { cities, ground, spawn, pointer, plane, gmObject, turrets, hud };
        // Only these top-level objects are deactivated; their children stay active themselves and
        // wake along with their parent.
        foreach (GameObject go in startup.EnableInOrder)
        {
            go.SetActive(false);
        }
    }

    static Vector3 CityPosition(int i)
    {
        // Rotates (2.5, 0, 0) by i times 60 degrees about y: city 0 is at (2.5, 0, 0) and city 3
        // is opposite at (-2.5, 0, 0).
        return Quaternion.Euler(0f, i * 60f, 0f) * new Vector3(2.5f, 0f, 0f);
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent == null ? null : parent.transform;
        // Set after parenting, so the position is relative to the parent, and on a root it is the
        // world position.
        go.transform.localPosition = position;
        return go;
    }

    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject go = Make(name, null, Vector3.zero, tag);
        Host.Prefab(go);
        return go;
    }

    // a blank mesh, with a box of the given size whose centre is lift above the object when size is not zero
    static GameObject Solid(GameObject go, Vector3 size, float lift = 0f)
    {
        go.AddComponent<MeshRenderer>().sharedMaterial = blank;
        if (size.sqrMagnitude > 0f)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0f, lift, 0f);
        }
        return go;
    }

    static GameObject City(GameObject go)
    {
        return Solid(go, new Vector3(0.8f, 0.5f, 0.8f), 0.25f);
    }

    static GameObject Explosion(string name, float scale)
    {
        // Tagged explode, with a unit box that the object's scale enlarges; timeout gets time 4
        // and flashduration 3.
        GameObject go = Solid(Prefab(name, "explode"), Vector3.one);
        go.transform.localScale = Vector3.one * scale;
        go.AddComponent<explode>();
        timeout fade = go.AddComponent<timeout>();
        fade.time = 4f;
        fade.flashduration = 3f;
        return go;
    }

    static GameObject Attacker(GameObject go, GameObject explosion, GameObject deadCity)
    {
        projectile missile = go.AddComponent<projectile>();
        missile.explosion = explosion;
        missile.citydeadprefab = deadCity;
        // The Rigidbody lets an attacker's overlaps raise OnCollisionEnter, since the host checks
        // only pairs where at least one side has one; it starts with zero velocity.
        go.AddComponent<Rigidbody>();
        return Solid(go, new Vector3(0.2f, 0.2f, 0.2f));
    }
}
