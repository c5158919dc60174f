using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TiltFive;

/// <summary>
/// Scene-wide game manager reached through GM.instance. It runs waves, powerups, firing, the aim
/// beams and score display.
/// </summary>
public class GM : MonoBehaviour
{
    [Header("Constants")]
    public bool debug_mode = false;
    //warheads per turret
    public int Ammo = 15;
    //time in seconds between shots per turret
    public float FireDelay = 3;
    public float RapidFireDelay = 0.5f;
    //target explosion scaling
    public float Bombscale = 1.5f;
    //speed of missile
    public float PlayerMissileSpeed = 10f;
    //lock on distance (bigger number means lock from further away)
    public float LockDist = 6.5f;
    public float HomerMissileLockDist = 6.5f;
    public float SnipeLockDist = 1f;
    public float BoardRotateSpeed = 100;
    public float slowtimespeed = 0.3f;
    public float slowtimeduration = 10f;
    public float powerupspawnrate = 30;
    public float powerupdropspeed = 0.5f;
    private float triggerforce = 0.5f;
    //current level
    public int level;

    //IronSight marker in scene
    public Transform PlayerCrosshair;
    //IronSight marker beam in scene
    public LineRenderer PlayerCrosshairBeam;
    public LineRenderer PlayerCrosshairBeamGreen;

    //the Glasses position in scene
    public Transform PlayerCam;
    //global ammo count
    public int TotalAmmo = 45;

    /*****Read-Write values set in scene********/
    public long score;
    public Text livesText;
    public GameObject attackMissilePrefab;

    public GameObject attackMissileLinearPrefab;
    public GameObject[] playerMissilePrefab;
    public GameObject[] playerPointerCrosshairs;
    public GameObject[] PowerupPrefab;

    public GameObject[] LevelConfigPrefab;
    public GameObject TiltFiveGameboard;
    public GameObject cityprefab;
    public GameObject citydeadprefab;
    public GameObject shieldPrefab;
    public GameObject gameovertext;
    public GameObject madchainobject;

    //the y positioning of shield prefab
    //scaling of city is handled by shield
    private float shieldYoffset;
    public static GM instance;

    //index of players missile ie bullet types
    private int _playerMissileIndex;

    /// <summary>
    /// Setting this shows only the crosshair at the new index and makes it the aim point, so the
    /// value must be a valid index into playerPointerCrosshairs. Only indices 2 and 3 change
    /// LockDist; any other index leaves whatever lock distance was set last.
    /// </summary>
    public int PlayerMissileIndex
    {
        get { return _playerMissileIndex; }
        set
        {
            _playerMissileIndex = value;
            foreach (GameObject x in playerPointerCrosshairs)
            {
                x.SetActive(false);
            }
            playerPointerCrosshairs[_playerMissileIndex].SetActive(true);
            PlayerCrosshair = playerPointerCrosshairs[_playerMissileIndex].transform;
            switch (_playerMissileIndex)
            {
                case 2:
                    LockDist = HomerMissileLockDist;
                    break;
                case 3:
                    LockDist = SnipeLockDist;
                    break;
            }
        }
    }

    public int[] powerupweights, temppowerupweights;

    //in seconds   
    public int spawnmaxlimit = 10;
    public int spawnamount = 5;
    public float spawnrate = 6f;
    public float spawnangle = 60f;

    /********** read only values ************/
    //all cities in scene
    private GameObject[] cities;
    private GameObject[] shields;
    private GameObject[] deadcities;
    //all turrets in scene
    private GameObject[] turrets;
    //all warheads dropping in scene
    private GameObject[] drops;
    private GameObject[] attackers;
    //turret to fire from
    private GameObject nearestTurret;
    //target missile
    private GameObject nearestDrop;

    private bool triggerpressed, triggerdown;
    private bool isgameover = false;
    public bool low_ammo, low_building;
    private bool Paused, Slowdown;
    private Coroutine coShotTimer = null;
    private Coroutine coSlowTimer = null, coRapidFireTimer = null;
    public float thrust = 1;
    public float variance = 0.4f;
    public int wavesremaining = 12;

    private int missileID;

    void Awake()
    {
        //setup Game Manager instance as singleton
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        //run setup function on awake
        Setup();
    }

    //game setup functions called at start and on start button press
    public void Setup()
    {
        /******limit frame rate to 60 fps*******/
        Application.targetFrameRate = 60;

        gameovertext.SetActive(false);
        isgameover = false;
        PlayerMissileIndex = 0;

        // Any city destroyed in an earlier round is replaced by a live city at the same position
        // and rotation.
        deadcities = GameObject.FindGameObjectsWithTag("citydead");
        foreach (GameObject x in deadcities)
        {
            Instantiate(cityprefab, x.transform.position, x.transform.rotation);
            Destroy(x);
        }

        StartCoroutine(NmeSpawnTimer());

        UnSlow();
        Unpause();
    }

    

    /// <summary>
    /// Level config prefabs exist for levels up to 10, so LevelConfigPrefab needs at least 11
    /// entries. Past level 10 the last loaded settings stay in force.
    /// </summary>
    public void NextLevel()
    {
        level++;
        if (level <= 10)
        {
            Instantiate(LevelConfigPrefab[level], Vector3.zero, Quaternion.identity);
        }
        // The powerup timer is started only on reaching level 1, so no powerups fall at level 0.
        if (level == 1)
        {
            StartCoroutine(PowerupTimerAfter20());
        }
        // Each of levels 3 to 5 has about a 3.33% chance of activating the bonus drop object.
        if (level >= 3 && level <= 5)
        {
            float p = Random.Range(0f, 1f);
            if (p < 0.0333f)
            {
                madchainobject.SetActive(true);
            }
        }
    }
    //makes a weighted selection of powerups
    public void rollpowerup()
    {
        if (level == 0)
        {
            return;
        }
        //total weights
        int totalw = 0;
        for (int i = 0; i < powerupweights.Length; i++)
        {
            totalw += powerupweights[i];
        }
        int t = 0, size = powerupweights.Length - 1;
        while (t < size)
        {
            // Random.Range with ints excludes the maximum, so a roll lands in 0..totalw-1. A
            // weight of 0 can never be picked.
            if (Random.Range(0, totalw) < powerupweights[t])
            {
                powerup(t);
                return;
            }
            else
            {
                totalw -= powerupweights[t++];
            }
        }
        powerup(t);
    }
    /// <summary>
    /// Spawns a powerup at a point on the spawn_binding layer along a random direction inside the
    /// spawn cone. The manager's own rotation is used as a scratch direction, which is why it is
    /// reset first.
    /// </summary>
    public void powerup(int powerup_index)
    {
        //reset rotation
        transform.rotation = Quaternion.identity;
        //pick random angle in  rotation cone
        transform.Rotate(Random.Range(0, spawnangle / 2), Random.Range(0f, 360f), 0f);
        //pick spawn point from ray cast along the rotated up direction
        RaycastHit hit;
        Physics.Raycast(transform.position, transform.up, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("spawn_binding")));
        //spawn origin on target point in sky
        Instantiate(PowerupPrefab[powerup_index], hit.point, Quaternion.identity);
    }

    void FixedUpdate()
    {
        // Checked every physics step: the game is over as soon as no object tagged city remains.
        cities = GameObject.FindGameObjectsWithTag("city");
        if (cities == null || cities.Length == 0)
        {
            GameOver();
        }
        UpdateScore();
    }

    //runs on the last frame of the normal game loop
    void LateUpdate()
    {
        //updatebeam here cause to happen once at the end of the loop 
        updatebeam();
    }

    //updates the beam that targets the nearest attacker
    void updatebeam()
    {
        turrets = GameObject.FindGameObjectsWithTag("turret");
        if (turrets != null && turrets.Length != 0)
        {
            //max distance
            float nearest = 999999;

            nearestTurret = null;

            bool ready;
            //loop through all the turrets finding the closest that is ready to fire
            foreach (GameObject go in turrets)
            {
                // Only turrets ready to fire are considered. Squared distances keep the same
                // ordering as real ones without a square root.
                ready = go.GetComponent<turret>().ReadyToFire;
                //get the closest turret to the PlayerCrosshair pointer
                float d = (go.transform.position - PlayerCrosshair.position).sqrMagnitude;
                //check if new d is better and turret is ready to fire
                if (nearest > d && ready)
                {
                    nearest = d;

                    nearestTurret = go;
                }
            }
            //if at least one turret is ready to fire, draw the beam from the turret to the PlayerCrosshair
            //else just draw the beam from PlayerCrosshair to itself 
            //NOTE this will be the return if nearestTurret is null among other circumstances
            if (nearestTurret != null)
            {

                // The red beam links the crosshair to the turret that Fire will use.
                PlayerCrosshairBeam.SetPosition(0, PlayerCrosshair.position);
                PlayerCrosshairBeam.SetPosition(1, nearestTurret.transform.position);
            }
            else
            {
                //set beam to itself but PlayerCrosshair to prevent visibility
                PlayerCrosshairBeam.SetPosition(0, PlayerCrosshair.position);
                PlayerCrosshairBeam.SetPosition(1, PlayerCrosshair.position);
            }

        }
        else
        {
            //set beam to itself but PlayerCrosshair to prevent visibility
            PlayerCrosshairBeam.SetPosition(0, PlayerCrosshair.position);
            PlayerCrosshairBeam.SetPosition(1, PlayerCrosshair.position);
        }
        //if there are no incoming attackers we dont render the the beam
        drops = GameObject.FindGameObjectsWithTag("drop");
        if (drops != null && drops.Length != 0)
        {
            // The green beam points at the nearest falling drop, regardless of turret readiness.
            float nearest = 999999;

            nearestDrop = null;

            foreach (GameObject go in drops)
            {
                //get the closest attacker to the PlayerCrosshair pointer
                float d = (go.transform.position - PlayerCrosshair.position).sqrMagnitude;
                if (nearest > d)
                {
                    nearest = d;

                    nearestDrop = go;
                }
            }
            if (nearestDrop != null)
            {
                PlayerCrosshairBeamGreen.SetPosition(0, PlayerCrosshair.position);
                PlayerCrosshairBeamGreen.SetPosition(1, nearestDrop.transform.position);
            }
            else
            {
                //set beam to itself but PlayerCrosshair to prevent visibility
                PlayerCrosshairBeamGreen.SetPosition(0, PlayerCrosshair.position);
                PlayerCrosshairBeamGreen.SetPosition(1, PlayerCrosshair.position);
            }
        }
        else
        {
            //set beam to itself but PlayerCrosshair to prevent visibility
            PlayerCrosshairBeamGreen.SetPosition(0, PlayerCrosshair.position);
            PlayerCrosshairBeamGreen.SetPosition(1, PlayerCrosshair.position);
        }
    }

    void Update()
    {
        //get wand trigger reading
        gettrigger();

        //poll trigger input
        if (triggerdown)
        {
            // Wand trigger, space and left mouse all fire. Each one only reacts on the frame its
            // press begins.
            Fire();
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.Space))
        {
            Fire();
        }
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            Fire();
        }
        //quit program on esc
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (UnityEngine.Input.GetKeyDown(KeyCode.M))
        {
            madchainobject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Trigger with hysteresis: a press registers above 0.5 and releases only below 0.4.
    /// triggerdown is true for the single frame of a new press, so holding the trigger does not
    /// auto-fire.
    /// </summary>
    void gettrigger()
    {
        if (TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One) > triggerforce)
        {
            if (!triggerpressed)
            {
                triggerdown = true;

            }
            else
            {
                triggerdown = false;
            }
            triggerpressed = true;
        }
        else if (TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One) < triggerforce - .1f)
        {
            triggerpressed = false;
            triggerdown = false;
        }
        else
        {
            triggerdown = false;
        }
    }
    void GameOver()
    {
        gameovertext.SetActive(true);
        // A time scale of 0 freezes scaled-time movement and coroutine waits until a reset sets it
        // back to 1.
        Time.timeScale = 0f;
        isgameover = true;

    }
    //raises shields over all cities
    void ShieldsUp()
    {
        // Old shields are removed first so cities never stack two shields.
        shields = GameObject.FindGameObjectsWithTag("shield");
        cities = GameObject.FindGameObjectsWithTag("city");

        foreach (GameObject x in shields)
        {
            Destroy(x);
        }

        foreach (GameObject x in cities)
        {
            Instantiate(shieldPrefab, x.transform.position + new Vector3(0, shieldYoffset, 0), Quaternion.identity);
        }
    }
    //starts enemy attack at the enble of the NmeSpawnTimer 
    public void attack()
    {
        attackers = GameObject.FindGameObjectsWithTag("attacker");
        // A wave spawns only if the whole wave fits under the cap. With a cap of 10 and waves of
        // 5, it spawns only while 5 or fewer attackers remain. A skipped wave does not count down
        // wavesremaining.
        if (attackers.Length <= spawnmaxlimit - spawnamount)
        {
            for (int i = 0; i < spawnamount; i++)
            {
                //reset rotation
                transform.rotation = Quaternion.identity;
                //pick random angle in  rotation cone
                transform.Rotate(Random.Range(0, spawnangle/2), Random.Range(0f, 360f), 0f);
                //pick spawn point from ray cast along the rotated up direction
                RaycastHit hit;
                Physics.Raycast(transform.position, transform.up, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("spawn_binding")));
                //spawn origin on target point in sky
                Instantiate(attackMissileLinearPrefab, hit.point, Quaternion.identity);
            }
            wavesremaining--;
            // The equality check makes the level advance once per countdown. At level 0 the
            // countdown never advances the level.
            if (wavesremaining == 0 && level > 0)
            {
                NextLevel();
            }
        }
    }
    public void Bang()
    {
        score += 100;
    }

    //needs to run every timer tick
    void UpdateScore()
    {
        //get total powerup weight
        float totw = 0;
        for(int i = 0; i < powerupweights.Length; i++)
        {
            totw += powerupweights[i];
        }

        if (debug_mode)
        {
            // The debug text reads ten weight entries, so powerupweights needs at least 10
            // elements. Each percentage is that weight over the total.
            livesText.text = "---DEBUG MODE---" +
                            "\nScore - " + score +
                            "\nLevel - " + level +
                            "\n" +
                            "\nPowerup Spawn Rate - " + powerupspawnrate +
                            "\nPowerup Drop Speed - " + powerupdropspeed +
                            "\nPowerupweights - " + 
                            "\n  -reload ammo - " + (powerupweights[0] / totw * 100).ToString("f1") +
                            "% \n  -shields - " + (powerupweights[1] / totw * 100).ToString("f1") +
                            "% \n  -rebuild - " + (powerupweights[2] / totw * 100).ToString("f1") +
                            "% \n  -rapid reload - " + (powerupweights[3] / totw * 100).ToString("f1") +
                            "% \n  -slo-mo - " + (powerupweights[4] / totw * 100).ToString("f1") +
                            "% \n  -fast-fire - " + (powerupweights[5] / totw * 100).ToString("f1") +
                            "% \n  -homer - " + (powerupweights[6] / totw * 100).ToString("f1") +
                            "% \n  -snipe - " + (powerupweights[7] / totw * 100).ToString("f1") +
                            "% \n  -EMP - " + (powerupweights[8] / totw * 100).ToString("f1") +
                            "% \n  -lightning - " + (powerupweights[9] / totw * 100).ToString("f1") +
                            "% " +
                            "\n" +
                            "\nNME Max Missiles - " + spawnmaxlimit +
                            "\nNME Spawn Per Wave - " + spawnamount +
                            "\nNME Time(s) Between Waves - " + spawnrate +
                            "\nNME Attack Vector(deg) - " + spawnangle +
                            "\nNME Waves Remaining - " + wavesremaining +
                            "\nNME Attack Speed - " + thrust +
                            "\nNME Attack Speed Variance - " + variance;
        }
        else
        {
            if (level == 0)
            {
                livesText.text = "\nScore - " + score +
                    "\nAmmo - " + TotalAmmo;
            }
            else
            {
                livesText.text = "\n\n\n\n\n\n\n\n\n\n\n\n" +
                    "\n\n\n\n\n" +
                    "\n\nScore - " + score +
                    "\nAmmo - " + TotalAmmo +
                    "\nLevel - " + level +
                    "\nWaves Remaining - " + wavesremaining;
            }
        }
    }

    /// <summary>
    /// Pickup ids map onto the powerup weight order used in UpdateWeights and the debug text. Ids 5
    /// to 7 are timed weapons that reuse slowtimeduration as their length.
    /// </summary>
    public void Pickup(int id)
    {
        if (id == 0)
        {
            ReLoadAll();
        }
        if (id == 1)
        {
            ShieldsUp();
        }
        if (id == 2)
        {
            Rebuild();
        }
        if (id == 3)
        {
            RapidFire();
        }
        if (id == 4)
        {
            Slow();
        }
        if (id == 5)
        {
            ChangeWeaponForTime(1, slowtimeduration);
        }
        if (id == 6)
        {
            ChangeWeaponForTime(2, slowtimeduration);
        }
        if (id == 7)
        {
            ChangeWeaponForTime(3, slowtimeduration);
        }
        if (id == 8)
        {
            EmpShot();
        }
        if (id == 9)
        {
            ChainShot();
        }
    }
    public void Fire()
    {
        if (nearestTurret != null && !Paused && !isgameover)
        {
            GameObject launchmissile = Instantiate(playerMissilePrefab[PlayerMissileIndex], nearestTurret.transform.position, Quaternion.identity);
            nearestTurret.GetComponent<turret>().Fire();
            // Indices 4 and 5 are single-shot weapons: after one launch the weapon drops back to
            // the default.
            if (PlayerMissileIndex == 4 || PlayerMissileIndex == 5)
            {
                PlayerMissileIndex = 0;
            }
            // Each shot gets a new id, which is passed on to its explosion.
            missileID++;
            launchmissile.GetComponent<player_projectile>().missileID = missileID;
            UpdateAmmo();
        }
    }
    void UpdateBuildingCount()
    {
        //set update check
        StartCoroutine(UpdateBuildingCountDelay());
    }
    IEnumerator UpdateBuildingCountDelay()
    {
        //wait for end of next frame for destroy functions to update dom
        yield return 0;
        //save prev state to check for change
        bool old = low_building;
        cities = GameObject.FindGameObjectsWithTag("city");
        // One city or fewer counts as critical.
        low_building = (cities.Length <= 1);
        //only call of  state changed
        if (old != low_building)
        {
            UpdateWeights();
        }
    }

    private void UpdateAmmo()
    {
        //function updates if  smart weighting should change based on ammo count
        TotalAmmo = GameObject.FindGameObjectsWithTag("ammo").Length - 1;

        bool old = low_ammo;
        low_ammo = TotalAmmo <= 10;
        // Weights are recomputed only when the low-ammo state flips, so a level's base weights are
        // not reapplied on every shot.
        if (old != low_ammo)
        {
            UpdateWeights();
        }
    }
    //udates powerup weights based on critical state
    public void UpdateWeights()
    {
        if (!low_ammo && !low_building)
        {
            //normal weighted drop table
            RestoreWeights();
        }
        // Low ammo alone gives reload 80%, shields 10% and rebuild 10%, with the rest at zero.
        // This needs at least 10 weight slots.
        if (low_ammo && !low_building)
        {
            //reload ammo much more likely
            powerupweights[0] = 80;
            powerupweights[1] = 10;
            powerupweights[2] = 10;
            powerupweights[3] = 0;
            powerupweights[4] = 0;
            powerupweights[5] = 0;
            powerupweights[6] = 0;
            powerupweights[7] = 0;
            powerupweights[8] = 0;
            powerupweights[9] = 0;
        }
        if (low_building)
        {
            //rebuild city much more likely
            RestoreWeights();
            powerupweights[0] = 0;
            powerupweights[2] = 0;
            //set rebuild to exceed weights
            int total = 0;
            foreach(int i in powerupweights)
            {
                total += i;
            }
            powerupweights[2] = total;
        }
    }
    //if building and ammo items are counted restore weights to base weights
    private void RestoreWeights()
    {
        for (int i = 0; i < temppowerupweights.Length; i++)
        {
            powerupweights[i] = temppowerupweights[i];
        }
    }

    //functions for in-game menu use
    public void ResetGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("Scene1");
        Unpause();
    }
    private void Pause()
    {
        Time.timeScale = 0f;
        Debug.Log("Paused");
        Paused = true;
    }
    private void Unpause()
    {
        Time.timeScale = 1f;
        Paused = false;
    }
    private void Slow()
    {
        Time.timeScale = slowtimespeed;
        Slowdown = true;
        //stop timer if already in slow mode
        if (coSlowTimer != null)
        {
            StopCoroutine(coSlowTimer);
        }
        coSlowTimer = StartCoroutine(Slowmodetimer());
    }
    private void UnSlow()
    {
        Time.timeScale = 1f;
        Slowdown = false;
    }
    /// <summary>
    /// WaitForSeconds uses scaled time. At scale 0.3 a wait of 10 x 0.3 = 3 scaled seconds lasts 10
    /// real seconds.
    /// </summary>
    IEnumerator Slowmodetimer()
    {
        //wait until timespeed is 1f
        yield return new WaitForSeconds(slowtimeduration * slowtimespeed);
        UnSlow();
    }

    IEnumerator PowerupTimerAfter20()
    {
        //wait for  20 seconds
        yield return new WaitForSeconds(20);
        StartCoroutine(PowerupTimer());
    }
    /// <summary>
    /// Reschedules itself forever. The rate is read at each wait, so a new level's rate applies
    /// from the next cycle.
    /// </summary>
    IEnumerator PowerupTimer()
    {
        yield return new WaitForSeconds(powerupspawnrate);
        rollpowerup();
        StartCoroutine(PowerupTimer());
    }
    /// <summary>
    /// Same self-repeating loop for enemy waves, using the current spawnrate each time.
    /// </summary>
    IEnumerator NmeSpawnTimer()
    {
        yield return new WaitForSeconds(spawnrate);
        attack();
        StartCoroutine(NmeSpawnTimer());
    }
    //changes turret missile index then after shootTime seconds resets to index 0 (no bonus)
    void ChangeWeaponForTime(int weaponID, float shootTime)
    {
        //stop timer if already in bonus mode
        if (coShotTimer != null)
        {
            StopCoroutine(coShotTimer);
        }
        PlayerMissileIndex = weaponID;
        coShotTimer = StartCoroutine(ShotTimer(shootTime));
    }
    IEnumerator ShotTimer(float shootTime)
    {
        yield return new WaitForSeconds(shootTime);
        PlayerMissileIndex = 0;
    }
    void EmpShot()
    {
        //override not already this emp
        if (PlayerMissileIndex != 4)
        {
            //stop timer if already in bonus shot mode
            if (coShotTimer != null)
            {
                StopCoroutine(coShotTimer);
            }
            PlayerMissileIndex = 4;
        }
    }
    void ChainShot()
    {
        //override not already chain
        if (PlayerMissileIndex != 5)
        {
            //stop timer if already in bonus shot mode
            if (coShotTimer != null)
            {
                StopCoroutine(coShotTimer);
            }
            PlayerMissileIndex = 5;
        }
    }
    public void Rebuild()
    {
        // Restores the dead city closest to the crosshair. The building count is refreshed even
        // when none was dead.
        deadcities = GameObject.FindGameObjectsWithTag("citydead");
        if (deadcities.Length != 0)
        {
            //max distance
            float nearest = 999999;

            GameObject target = null;
            //loop through all the dead cities finding the closest
            foreach (GameObject go in deadcities)
            {
                //get the closest dead city to the PlayerCrosshair pointer
                float d = (go.transform.position - PlayerCrosshair.position).sqrMagnitude;
                //check if new d is better
                if (nearest > d)
                {
                    nearest = d;

                    target = go;
                }
            }
            Instantiate(cityprefab, target.transform.position, target.transform.rotation);
            Destroy(target);
        }
        UpdateBuildingCount();
    }
    public void ReLoadAll()
    {
        //reload all active turrets
        turrets = GameObject.FindGameObjectsWithTag("turret");
        if (turrets != null && turrets.Length != 0)
        {
            foreach (GameObject go in turrets)
            {
                go.GetComponent<turret>().Reload();
            }
        }
        UpdateAmmo();
    }
    void RapidFire()
    {
        turrets = GameObject.FindGameObjectsWithTag("turret");
        if (turrets != null && turrets.Length != 0)
        {
            foreach(GameObject go in turrets)
            {
                go.GetComponent<turret>().Delay = RapidFireDelay;
                go.GetComponent<turret>().SetReady();
                // Only the newest RapidFireTimer runs; it restores the normal delay on whatever is
                // in the turrets field when its wait ends.
                if (coRapidFireTimer != null)
                {
                    StopCoroutine(coRapidFireTimer);
                }
                coRapidFireTimer = StartCoroutine(RapidFireTimer());
            }
        }
    }
    IEnumerator RapidFireTimer()
    {
        yield return new WaitForSeconds(slowtimeduration);
        foreach (GameObject go in turrets)
        {
            go.GetComponent<turret>().Delay = FireDelay;
        }
    }
    public void CityDown()
    {
        UpdateBuildingCount();
    }
}
