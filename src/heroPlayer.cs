/*
 * Drives the player ship in a top-down 2D shooter. It reads input through a PlayerControls action
 * map, moves and turns a Rigidbody2D, and fires bullets and missiles that build heat. It also
 * keeps health, score, orbs and power-up timers in static fields that other scripts can read and
 * write. Update works through a fixed chain of checks each frame (upgrade screen, pause, slow
 * mode, overheat, game over) and sets time scale, post-processing, audio and UI from them, while
 * FixedUpdate applies movement and aim. Start begins a repeating tick that advances gameTimer and
 * cools heat and the overheat countdown. Upgrade and mod buttons spend orbs at prices that
 * refreshPrices recomputes while the upgrade screen is open, and GameOver writes records and
 * lifetime totals to PlayerPrefs unless a cheat was on.
 */
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using Cinemachine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.InputSystem;


/// <summary>
/// Many fields are static, so their values survive scene loads; ResetAllValues puts them back to
/// starting values, and Start calls it before applying cheats.
/// </summary>
public class heroPlayer : MonoBehaviour
{
    
   #region vars
    
    public int maxEnemiesInGame; 
    /// <summary>
    /// Start sets this to 10, or to positive infinity under the infinite-health cheat. Update caps
    /// it at maxHealth unless that cheat is on, and GameOver runs once it reaches zero or less.
    /// </summary>
    public static float playerHealth = 10;
    /// <summary>
    /// Starting orb count, used by Start unless the infinite-orbs cheat sets orbs to infinity.
    /// </summary>
    public int initialOrbCount;
    /// <summary>
    /// Update overwrites this every frame with 40 while the speed power-up timer runs and 20
    /// otherwise, so 15 only applies before the first Update.
    /// </summary>
    private float moveSpeed = 15f;
    /// <summary>
    /// Minimum seconds between shots. Update recomputes it every frame from firerateLevel: 0.1 at
    /// level 0, 0.09 at level 1, down to 0.06 at level 4.
    /// </summary>
    private float fireRate = 0.2f;
    /// <summary>
    /// Heat from shooting (11 or more per shot, 60 per missile) and from slow mode (+2 per slowHeat
    /// call). timerDeci removes 1 per tick and Update clamps it at 0. Reaching overheatLimit
    /// triggers an overheat.
    /// </summary>
    public static float overheatValue = 0;
    /// <summary>
    /// Incremented once per timerDeci call and never decreased until a reset. Update uses it as a
    /// stage clock: 25 ends the fade-in, 300 ends the grace period, 550 to 600 runs the bloom fade,
    /// and 600 unlocks the map, pause and slow mode.
    /// </summary>
    public static int gameTimer = 0;
    public static int currentscore = 0;
    /// <summary>
    /// Currency spent by every upgrade and mod method. Each method checks the price against this
    /// before subtracting, so it does not go below zero through them.
    /// </summary>
    public static float orbs;
    /// <summary>
    /// Loaded from PlayerPrefs in Start and used only as the threshold in HiScore; BestTime does
    /// the same with besttime.
    /// </summary>
    private int hiscore; 
    private int besttime;
    /// <summary>
    /// Health cap enforced in Update. Each health upgrade adds 5, and the health price is derived
    /// from it.
    /// </summary>
    public static float maxHealth = 10;

    public Rigidbody2D playerRB;
    private Vector2 movement;
    public GameObject playercam;
    private Vector2 mousePos;
    public static bool gamePaused = false;
    /// <summary>
    /// Time.time value before which the next shot is refused; set to Time.time + fireRate on each
    /// shot.
    /// </summary>
    private float nextFire;
    /// <summary>
    /// Seconds over which the damage post-processing fades back down in Update.
    /// </summary>
    private float damageTime = 1.5f;


    public static bool gameIsOver = false;

    /// <summary>
    /// Raised by 50 per heat upgrade. Start and ResetAllValues set it to 200, and the no-overheat
    /// cheat sets it to infinity so the overheat check can never pass.
    /// </summary>
    public static float overheatLimit = 200; //200-500. red.
    /// <summary>
    /// Set to 650 when an overheat starts and lowered by 1 per timerDeci tick. When it drops below
    /// 0, Update clears isOverheating.
    /// </summary>
    public static float overheatTimer = 0;

    /// <summary>
    /// While true, firing, missiles and entering slow mode are all refused.
    /// </summary>
    bool isOverheating = false;
    public GameObject pauseUI;
    public GameObject mainUI;
    public GameObject gameoverUI;
    public SpriteRenderer playerSprite;

    /// <summary>
    /// Update sets this back to 1 whenever P_multipliertimer has run down to 0; any higher value is
    /// written elsewhere.
    /// </summary>
    public static int scoreMultiplier;

    /// <summary>
    /// Power-up timers in seconds, counted down by Update. Each is clamped at 0 once it runs out.
    /// </summary>
    public static float P_speedtimer = 0;
    /// <summary>
    /// Drives higherPower. In slow mode it drains faster to make up for the scaled deltaTime.
    /// </summary>
    public static float P_highenergy = 0;
    public static float P_multipliertimer = 0;
    /// <summary>
    /// Recomputed each frame as P_highenergy &gt; 0.
    /// </summary>
    public static

        bool higherPower = false;

    /// <summary>
    /// True from reset until gameTimer reaches 300.
    /// </summary>
    public static bool gracePeriod = true;
    /// <summary>
    /// Bullet-time flag, toggled by the SLOWMODE action. While it is set, Update holds
    /// Time.timeScale at slowmodeFactor (or 0 when paused) and runs slowHeat.
    /// </summary>
    [HideInInspector] public bool slowMode = false;
    public GameObject slowindicator;

    /// <summary>
    /// Picks the aiming source. Update sets it true when the Facing stick moves and false when
    /// Fire1 or Fire2 is triggered, so the last device used takes over.
    /// </summary>
    public bool gamepadControls;
    public bool touchControls;

    /// <summary>
    /// Cheat flags, read from PlayerPrefs in Start. Any of them, or extremeMode, sets cheatsUsed.
    /// </summary>
    public bool infiniteHealth;
    public bool infiniteOrbs;
    public bool noOverheat;
    public bool octaShot;
    /// <summary>
    /// When true, GameOver skips HiScore, BestTime and SavingTotalData.
    /// </summary>
    public static bool cheatsUsed;
    /// <summary>
    /// True while the repeating slowHeat invoke is running. It keeps startslowheat from stacking a
    /// second invoke and tells Update to stop it when slow mode ends.
    /// </summary>
    private bool hasSlowedDown = false;
    /// <summary>
    /// 1 after a reset and raised to at most 4 by upgradeWeaponLevel. energyUp sets it to 10 for a
    /// while, and changePLayerColor maps it to a sprite color.
    /// </summary>
    public static int weaponLevel = 1;


    /// <summary>
    /// Time scale used in slow mode. Upgrades lower it by 0.1 at a time and then drop it to 0.05,
    /// the lowest value the price logic handles.
    /// </summary>
    private float slowmodeFactor = 0.3f;

    public static int enemieskilled;
    /// <summary>
    /// Counts calls to shoot, not individual bullets, so a spread or octa volley counts once. Added
    /// to the lifetime total at game over.
    /// </summary>
    private int bulletsfired;

    public Text cheatindicator;

    public Volume postprocessing;
    /// <summary>
    /// Overrides fetched from the volume profile in Start and written directly every frame by
    /// Update and the effect helpers.
    /// </summary>
    FilmGrain filmgrain;
    ChromaticAberration caberration;
    Vignette vig;
    Bloom bloom;
    ColorAdjustments cadj;
    WhiteBalance wb;

    public static bool onUpgrade = false;
    /// <summary>
    /// True while the upgrade or mod screen is open. Update then freezes the body, zeroes movement,
    /// skips camera panning and holds time scale at 0.05.
    /// </summary>
    private bool isUpgrading = false;
    public GameObject upgradeUI;
    public GameObject modUI;
    /// <summary>
    /// Chooses whether SLOWMODE on an upgrade station opens modUI or upgradeUI.
    /// </summary>
    public static bool onMod = false;
    public static int beaconsCharged;

    //muzzle flash
    public Material wallMaterial;
    public Light muzzleFlash;
    /// <summary>
    /// Counts down from 0.5 after each shot at 12 per scaled second. Update lerps the light from
    /// muzzleMaxIntensity back to 2 over that span.
    /// </summary>
    float muzzleTimer;
    float muzzleMaxIntensity;

    //death explosion
    public GameObject deathExplosion;

    public GameObject shootPointObject;

    //************SHIELD**********
    public static bool shieldInScene; 

    //CM camera, and CFT
    public CinemachineVirtualCamera CVC;
    /// <summary>
    /// Fetched from CVC in Start. Update writes its screen X and Y each frame to shift the framing
    /// toward where the player aims.
    /// </summary>
    CinemachineFramingTransposer CFT;

    //vector that stores input for camera, which is different depending on kb&m or gamepad
    Vector2 cameraPanVector;

    //factor that controls the effectiveness of the forwards camera movement
    [Range(0, 1)]
    public float forwardPanFactor;

    //game object with CVC on it
    public GameObject camObject;

    //Input Events
    PlayerControls playercontrols;

    PlayerInput playerinput;

    //screen center used for mouse aiming
    private static Vector2 screenCenter = Vector2.zero;


    [Header("Colors")]

    //post processing overheat values

    public Color hurtCol;
    public Color slowCol;

    [Header("Map/Mouse")]
    public GameObject map; //map UI

    [Header("Music")]
    public UnityEngine.Audio.AudioMixerGroup musicMixerGroup;
    AudioSource AS;
    AudioSource cameraAudio;

    [Header("Sound FX")]
    //menu button sounds
    public AudioClip openUpgrades; public AudioClip closeUpgrades; public AudioClip upgrade;
    public AudioClip overheatSound;
    public AudioClip deathSound;
    public AudioClip missleSound;
    public AudioClip bulletSound;
    public AudioClip damageSound;
    public AudioClip powerupSound;
    public AudioClip teleportSound;

    /// <summary>
    /// Written with MspeedLevel on each missile-speed upgrade and reset to 0 in Start.
    /// </summary>
    public static int bulletspeed;
    
    

    public Color blue; public Color orange; public Color pink; public Color purple; public Color ultra;

    //BG Plane
    public GameObject planeBG;
    /// <summary>
    /// Depth of the background plane, captured in Start. Update keeps the plane under the player at
    /// this z each frame.
    /// </summary>
    float planeBGInitialZ;


    //intro square
    public GameObject introSquare;

    public bool extremeMode;

    //loadingscreen
    public AudioClip[] menuSounds;
    public GameObject loadingscreen;

    #endregion

    /// <summary>
    /// Last non-zero Facing or Movement vector. Gamepad aim falls back to it when both sticks are
    /// idle, so the ship keeps its heading.
    /// </summary>
    Vector2 lastMoveVector;

    [Header("Firing")]
    public Transform firePoint;
    public GameObject bulletPrefab;
    public GameObject missilePrefab;


    

    /// <summary>
    /// Mod levels, each 0 to 4. The upgrade methods stop at 4, and refreshPrices shows MAX there.
    /// </summary>
    [Header("Segmented Stats")]
    [HideInInspector] public int spreadLevel =0;
    [HideInInspector] public int firerateLevel = 0;
    [HideInInspector] public int blastLevel = 0;
    [HideInInspector] public int MspeedLevel = 0;


    [Header("Gameover UI")]
    public Color deathcolor;

    public GameObject endlessGOUI;
    public GameObject levelGOUI;

    public AudioClip gameoverBuzz;

    

    [Header("Mini-monitor")]
    public Text MMtxt;
    public Animator MM_animator;
    public GameObject MM_object;

    [Header("Damage Stuff")]
    float damageElapsed = 0;
    /// <summary>
    /// Set by damage. Update then advances damageElapsed and fades grain, vignette and aberration
    /// over damageTime before clearing it.
    /// </summary>
    bool isDamage = false;

    /// <summary>
    /// Recomputed by refreshPrices only for display; the upgrade methods use the same formulas
    /// directly.
    /// </summary>
    private int upgradeHeatPrice = 0;
    private int upgradeHealthPrice = 0;
    private int upgradeWeaponPrice = 0;
    private int upgradeSlowModePrice = 0;

    //text for prices
    public Text heatPrice;
    public Text healthPrice;
    public Text weaponPrice;
    public Text slowmodePrice;

    //text for current phase level
    public Text heatPhase; public Text healthPhase; public Text weaponPhase; public Text slowmodePhase;

    //text for upgrading with orbs
    public Text orbCount;
    public Text orbcount2;

    //holds wrongclick color
    public Color orbinitial;
    public Color orbwrong;

    //Modding vars
    private int SpreadPrice = 0;
    private int FireRatePrice = 0;
    private int MissileRadiusPrice = 0;
    private int MissileSpeedPrice = 0;

    public Text SpreadPriceT;
    public Text FireRatePriceT;
    public Text MissileRadiusPriceT;
    public Text MissileSpeedPriceT;


    //descriptions that change based on what is hovered
    public Text upgradeInfoText;
    public Text modInfoText;

    //flash for not enough orbs
    float flashDuration;
    /// <summary>
    /// Set by orbFlash together with flashDuration = 0.1. refreshPrices counts the duration down
    /// and tints the orb counters with it.
    /// </summary>
    bool orbIsFlashing = false;

    public GameObject segmentedSV;
    public GameObject segmentedFRL;
    public GameObject segmentedMR;
    public GameObject segmentedMS;

    public static

    bool isOnTeleporter = false;

    /// <summary>
    /// Scratch list filled and cleared inside each Teleport call.
    /// </summary>
    List<GameObject>teleporterListColor = new List<GameObject>();

    /// <summary>
    /// Matched against each teleporter's colorCode in Teleport to pick destinations of the same
    /// color.
    /// </summary>
    public static Color currentTeleportCode = Color.clear; //get set to other stuff...

    public static bool showDeviceHelp = true; //default true
    
    #region Game Over Text

    public string[] GameOverStatements;
    public Text gameovertext;

    #endregion
    



    /// <summary>
    /// PlayerControls is created here because OnEnable, which enables it, runs right after Awake.
    /// </summary>
    private void Awake()
    {
        playercontrols = new PlayerControls();
        playerinput = GetComponent<PlayerInput>();
    }

    /// <summary>
    /// Resets the body's rotation and turns on the action map each time the component is enabled;
    /// OnDisable turns the map off.
    /// </summary>
    private void OnEnable()
    {
        playerRB.rotation = 0;
        playercontrols.Enable();

    }

    private void OnDisable()
    {
        playercontrols.Disable();
    }
    /// <summary>
    /// Order matters here: ResetAllValues runs before the cheat block, so the cheat values for
    /// health, heat limit and orbs replace the reset defaults.
    /// </summary>
    private void Start()
    {
        print("game started");

        // Picks random game-over flavor text only when this PlayerPrefs option is on.
        if (PlayerPrefs.GetInt("C_FUNNYDEATHS", 0) == 1)
        {
            setGameOverText(); //funny flavor text
        }

        if(PlayerPrefs.GetInt("C_XMODE", 0) == 1)
        {
            extremeMode = true;
            ExtremeMode();
        }
        

        // Clears the missile speed value carried over in the static from an earlier run.
        bulletspeed = 0;

        
        cameraAudio = playercam.GetComponent<AudioSource>();
        // screenCenter is static and is only filled here while it is still zero; FixedUpdate
        // recomputes it each step anyway.
        if(screenCenter == Vector2.zero)
        {
            screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);
        }
        AS = GetComponent<AudioSource>();
        AS.loop = true;
        setSliderValuesOnStart();
        // 10 is the normal high-pass value. Pause raises it to 3000, GameOver to 2000, and Resume
        // restores 10.
        musicMixerGroup.audioMixer.SetFloat("simplehighpass", 10);

        //CVC
        CFT = CVC.GetCinemachineComponent<CinemachineFramingTransposer>();

        //everytime a new scene is loaded, reset.
        ResetAllValues();

        //lock physics to timescale
        Time.fixedDeltaTime = 0.02f;


        // Records from earlier runs; the game-over methods compare against these values.
        hiscore = PlayerPrefs.GetInt("hiscorePLANE", 0);
        besttime = PlayerPrefs.GetInt("besttimePLANE", 0);

        // Starts the tick that drives gameTimer, heat cooling and the overheat countdown. GameOver
        // cancels it, which freezes the final time.
        InvokeRepeating("timerDeci", 0, .01f);

        //get the effects from the volume profile
        postprocessing.profile.TryGet(out filmgrain);

        // Each override must exist on the profile, because Update and the helpers write to these
        // fields without checking.
        postprocessing.profile.TryGet(out caberration);

        postprocessing.profile.TryGet(out vig);

        postprocessing.profile.TryGet(out cadj);

        postprocessing.profile.TryGet(out bloom);

        postprocessing.profile.TryGet(out wb);

        //initial Plane BG z value to set. its set at Start because in editor creates error
        planeBGInitialZ = planeBG.transform.position.z;


        //enable cheats on actual gameplay
        infiniteHealth = Convert.ToBoolean(PlayerPrefs.GetInt("C_INFHEALTH", 0));
        noOverheat = Convert.ToBoolean(PlayerPrefs.GetInt("C_NOOVERHEAT", 0));
        infiniteOrbs = Convert.ToBoolean(PlayerPrefs.GetInt("C_INFORBS", 0));
        octaShot = Convert.ToBoolean(PlayerPrefs.GetInt("C_OCTOSHOT", 0));

        // Cleared first so a value from an earlier run cannot carry over before the flags are
        // checked.
        cheatsUsed = false;
        //apply cheats

        if (infiniteHealth)
        {
            // Infinity survives the damage subtractions, and Update's maxHealth cap is skipped for
            // this cheat.
            playerHealth = float.PositiveInfinity;
        }
        else
        {
            playerHealth = 10f;
        }

        if (noOverheat)
        {
            // With an infinite limit, heat can never reach it, and the heat-limit upgrade price
            // also becomes infinite.
            overheatLimit = float.PositiveInfinity;
        }
        else
        {
            overheatLimit = 200f; 
        }

        if (infiniteOrbs)
        {
            orbs = float.PositiveInfinity;
        }
        else
        {
            orbs = initialOrbCount;
        }

        // The header is only written when at least one cheat is on; the block below then appends
        // one line per active cheat.
        if(infiniteOrbs || infiniteHealth ||noOverheat || octaShot || extremeMode)
        cheatindicator.text = "Cheats Used:";

        if (infiniteHealth || infiniteOrbs || noOverheat || octaShot || extremeMode)
        {
            cheatsUsed = true;           
            if (infiniteHealth) {cheatindicator.text += "\nInfinite Health"; }
            if (noOverheat) {cheatindicator.text += "\nNo Overheating"; }
            if (infiniteOrbs) { cheatindicator.text += "\nInfinite Orbs"; }
            if (octaShot){ cheatindicator.text += "\nOcto-Shot"; }
            if (extremeMode) { cheatindicator.text += "\nExtreme Mode"; }
        }
        else
        {
            cheatsUsed = false;
        }
        

    }



    // Update is called once per frame
    void Update()
    {
        //plane shit :)
        planeBG.transform.position = transform.position + new Vector3(0, 0, planeBGInitialZ);




        //show map... only in late-game stages, because the map is a distraction otherwise (i did not plan well lol)

        if (gameTimer > 600)
        {
            // The map shows only while the button is held and only after gameTimer passes 600.
            if (playercontrols.Controls.SHOWMAP.ReadValue<float>() != 0)
            {
                map.SetActive(true);
            }
            else map.SetActive(false);

        }


        // Camera panning is skipped on the upgrade screen, so the framing stays where it was when
        // the screen opened.
        if (!isUpgrading)
        {
            

            //camera work

            if (!gameIsOver && !gamepadControls)
            {
                // Mouse position as a 0-to-1 fraction of the screen on each axis.
                cameraPanVector = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
            }

            else if (!gameIsOver && gamepadControls)
            {
                // Maps the stick range -1..1 onto 0..1. For example, a full-right stick (1, 0)
                // gives (1, 0.5).
                cameraPanVector = (playercontrols.Controls.Facing.ReadValue<Vector2>() + new Vector2(1, 1)) / 2;
            }

            // Centered input (0.5) gives 0.5 on both axes. With forwardPanFactor 0.3, input x = 1
            // gives ScreenX (1 - 1 - 0.5) * 0.3 + 0.5 = 0.35, and input y = 1 gives ScreenY 0.65.
            // X is mirrored and Y is not.
            CFT.m_ScreenX = (1 - Mathf.Clamp(cameraPanVector.x, 0f, 1f)-0.5f) * forwardPanFactor + 0.5f;
            CFT.m_ScreenY = (Mathf.Clamp(cameraPanVector.y, 0f, 1f)-0.5f) * forwardPanFactor+ 0.5f;
        }
        
       





        // Moving the right stick switches to gamepad aiming. Pressing a fire action switches back
        // to mouse aiming on the check below.
        if (playercontrols.Controls.Facing.ReadValue<Vector2>() != Vector2.zero)
        {
            gamepadControls = true;
        }
        if (playercontrols.Controls.Fire1.triggered || playercontrols.Controls.Fire2.triggered)
        {
            gamepadControls = false;
        }


        //blink eyes when loading

        if (gameTimer <= 25)
        {
           
            // Exposure climbs from -9 at gameTimer 0 to 0 at 25. For example, at tick 10 it is 9 *
            // 0.4 - 9 = -5.4.
            cadj.postExposure.value = (9) * ((float)gameTimer/25) - 9;
            
        }
        
        


        //invincibility during spawn
        if (gracePeriod && gameTimer >= 300) 
        {
            // Ends spawn invulnerability after 300 ticks; the flag is read elsewhere.
            gracePeriod = false;
        }

        //health in being maxed value
        if (playerHealth > maxHealth && !infiniteHealth)
        {
            // Clamps any overheal from elsewhere back down to the cap.
            playerHealth = maxHealth;
        }

        //if youre upgrading, refresh prices on canvas
        if (isUpgrading)
        {
            // Besides updating the labels, this call is what counts down the not-enough-orbs
            // flash.
            refreshPrices();
        }
        


        //4 states of i-frames/other buffs

        if (!slowMode)
        {
            // Outside slow mode the vignette is reset to the hurt color at 0. A running damage
            // fade in Update then raises it again.
            P_highenergy -= Time.deltaTime;
            vig.color.value = hurtCol;
            vig.intensity.value = 0f;
        }
        else if (slowMode)
        {
            vig.color.value = slowCol;
            vig.intensity.value = 0.2f;
            // deltaTime is scaled by slowmodeFactor in slow mode, so dividing by it drains the
            // boost at close to real-time speed. For example, 0.3 gives about 3.33 times the
            // scaled delta.
            P_highenergy -= Time.deltaTime * (1/slowmodeFactor);
        }
        

        // These two timers use plain scaled delta, so they last longer in real time during slow
        // mode.
        P_speedtimer -= Time.deltaTime;
        P_multipliertimer -= Time.deltaTime;
        
        #region slowmode timers
        if (P_highenergy > 0)
        {
            higherPower = true;
            // While the high-energy boost runs, the heat tint and grain are cleared; the overheat
            // effects further down can still overwrite them.
            wb.temperature.value = 0f;
            filmgrain.intensity.value = 0f;
        }
        else
        {
            P_highenergy = 0;
            higherPower = false;
            
        }

        if (P_speedtimer > 0)
        {
            // Overwritten every frame, so the speed boost ends on the first frame the timer is no
            // longer positive.
            moveSpeed = 40f;
        }
        else
        {
            P_speedtimer = 0;
            moveSpeed = 20f;
        }


        if (P_multipliertimer <= 0)
        {
            P_multipliertimer = 0;
        }


        if (P_multipliertimer == 0)
        {
            scoreMultiplier = 1;
        }

        #endregion

        //firerate upgrade

        if(firerateLevel > 0)
        {
            // Each fire-rate level takes 0.01 s off the 0.1 s base, so level 3 fires every 0.07 s.
            fireRate = 0.1f - (firerateLevel * 0.01f);
        }
        else
        {
            fireRate = 0.1f;
        }
        
        

      //only if not paused, not on upgrade screen, and not dead
        if (!gameIsOver && !isUpgrading) 
        {
            
            // Movement is read only here, so it keeps its last value while game over and is zeroed
            // separately while upgrading.
            movement = playercontrols.Controls.Movement.ReadValue<Vector2>();

            //fire
            if (playercontrols.Controls.Fire1.ReadValue<float>() > 0.1f || playercontrols.Controls.Facing.ReadValue<Vector2>() != Vector2.zero)
            {
                // Holding fire or pushing the aim stick shoots whenever the fire-rate gate has
                // passed, as long as the ship is not overheated or paused.
                if (Time.time > nextFire && !isOverheating && !gamePaused)
                {
                    nextFire = Time.time + fireRate;
                    shoot();
                    // One count per trigger, whatever the number of bullets spawned.
                    bulletsfired += 1;

                }
            }

            //missile

            if (playercontrols.Controls.Fire2.triggered && !isOverheating && !gamePaused)
            {
                // triggered fires once per press, and missiles have no fire-rate gate; only
                // overheating and pause stop them.
                shootMissile();
            }



        }

        //player power up scrript

        if (!gameIsOver && !gamePaused && !isUpgrading) //only if not game paused & not upgrading & not dead
        {
            
            //TELEPORTING
            if (playercontrols.Controls.SLOWMODE.triggered && !gamePaused)
            {
                // SLOWMODE is also the teleport, upgrade-screen and resume key. Each use checks
                // its own flags so one press only does its job in its own context.
                if (isOnTeleporter)
                {
                    Teleport();
                }
                           
            }

        }


        if (!isOverheating && !gameIsOver && !gamePaused && !slowMode
            


            ) //only if not on overheat && not game paused && not game over && not slowmode
        {
            // Entering bullet time needs gameTimer at 600 or more and the ship off any station or
            // teleporter. The first use removes the intro square.
            if (playercontrols.Controls.SLOWMODE.triggered && !onUpgrade && !isOnTeleporter && gameTimer >= 600)//once, but only if not on upgrade station.
            {
                
                Destroy(introSquare);
                slowMode = true;          
                
            }

        }

        else if (!gameIsOver && !gamePaused && slowMode) //only if not game paused & not upgrading & not dead
        {
            if (playercontrols.Controls.SLOWMODE.triggered && !onUpgrade && !isOnTeleporter)//once, but only if not on upgrade station.
            {
                slowMode = false;

                // Restores music pitch on exit. The later branch that checks hasSlowedDown also
                // stops the heat build-up and the low-pass.
                AS.pitch = 1f;

                

            }
        }

        //UPGRADING

        if (!gameIsOver && !gamePaused && !isUpgrading)
        {
            // Opening the upgrade or mod screen freezes the body in place and clears damage
            // effects so the menu is readable.
            if (playercontrols.Controls.SLOWMODE.triggered && onUpgrade)
            {
                cameraAudio.PlayOneShot(openUpgrades);
                playerRB.constraints = RigidbodyConstraints2D.FreezeAll;

                isUpgrading = true;
                defaultPP();

                if (onMod)
                {
                    modUI.SetActive(true);
                }
                else
                {
                    upgradeUI.SetActive(true);
                }

                mainUI.SetActive(false);
            }
        }

        else if (!gameIsOver && !gamePaused && isUpgrading)
        {
            // Closing goes back to FreezeRotation, the constraint used during normal play.
            if (playercontrols.Controls.SLOWMODE.triggered&& onUpgrade)
            {
                cameraAudio.PlayOneShot(closeUpgrades);
                playerRB.constraints = RigidbodyConstraints2D.FreezeRotation;

                isUpgrading = false;

                if (onMod)
                {
                    modUI.SetActive(false);
                }
                else
                {
                    upgradeUI.SetActive(false);
                }
                mainUI.SetActive(true);


            }
        }

        



        //pause stuff

        if(isUpgrading) { movement = Vector2.zero; }


        // Pause is available only after gameTimer 600 and not after death.
        if (playercontrols.Controls.TOGGLEPAUSE.triggered && !gameIsOver && gameTimer >= 600)  //if pause button pressed
        {
            if (gamePaused == false)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }

        // While paused, SLOWMODE resumes; the earlier SLOWMODE branches all need !gamePaused, so
        // they ignore this press.
        if (playercontrols.Controls.SLOWMODE.triggered && gamePaused) //if slowmode pressed
        {
            Resume();
        }

        // Restart is honored in any state, including during game over.
        if (playercontrols.Controls.RESTART.triggered) { Restart(); }




        if (overheatValue < 0)
        {
            overheatValue = 0;
        }

        // The end of the overheat countdown clears isOverheating, which lets shooting and slow
        // mode work again.
        if (overheatTimer < 0)
        {
            overheatTimer = 0;
            isOverheating = false;

        }



        //heat overload
        //normalized value goes from 0 -> 1 when heat goes between 140 and 200
        float normalizedOverheatForPP = (overheatValue - (0.7f * overheatLimit)) / (0.3f * overheatLimit);



        //visual effects that storm around overheating.
        if (overheatValue >= overheatLimit * 0.7 && !isOverheating)
        {
            // The heat warning starts at 70% of the limit. With a limit of 200 and heat at 170,
            // the normalized value is (170 - 140) / 60 = 0.5, giving temperature 50 and grain
            // 0.65.
            wb.temperature.value = normalizedOverheatForPP * 100;
            filmgrain.intensity.value = (normalizedOverheatForPP / 2) + 0.4f;
        }

        if (isOverheating && !gameIsOver)
        {
            // During the 650-tick lockout, the temperature falls from 100 to 0 and grain from 0.9
            // to 0.2 as overheatTimer counts down.
            wb.temperature.value = (overheatTimer / 650) * 100;
            filmgrain.intensity.value = ((overheatTimer / 650) * 0.7f) + 0.2f;
        }



        // An overheat costs 2 health, plays the hurt effects, cancels slow mode, and resets heat
        // to 0 with a 650-tick lockout.
        if (overheatValue >= overheatLimit)
        {
            damage(); //sound, post processing, etc
            
            MMfadeout("OVERHEAT");

            //cancel slowmode in case u r at overheat value when u hit slowmode
            slowMode = false;

            //damage the player
            playerHealth -= 2;

            overheatValue = 0;
            isOverheating = true;

            overheatTimer = 650;

            MMtxt.fontSize = 10;

            //overheat sfx

            cameraAudio.PlayOneShot(overheatSound);

        }

        //game over criteria
        if (playerHealth <= 0 && !gameIsOver)
        {

            // GameOver sets gameIsOver, so this check runs it only once.
            GameOver(); //actual game over

        }



        //slow motion

        //time paused
        if (slowMode)
        {
            if (gamePaused)
            {
                Time.timeScale = 0;
            }

            else
            {
                // fixedDeltaTime follows the time scale. At 0.3 it becomes 0.003 scaled seconds,
                // which is 0.01 real seconds per physics step.
                Time.timeScale = slowmodeFactor;

                Time.fixedDeltaTime = Time.timeScale * 0.01f;

                cadj.contrast.value = 70f;

                slowindicator.SetActive(true);

                //if player hasn't used bullet time in this run :(
                if (!hasSlowedDown && !isOverheating)
                {
                    //adjust the music:
                    AS.pitch = 0.8f;

                    // Bullet time muffles the music with the low-pass and lower pitch.
                    // startslowheat sets hasSlowedDown, so this block runs once per slow-mode
                    // stretch.
                    musicMixerGroup.audioMixer.SetFloat("lowpassCO", 2000f);

                    startslowheat();

                }
            }
        }
        else if (gamePaused)
        {
            // Pausing without slow mode also freezes time fully.
            Time.timeScale = 0;
        }
        else if (!gameIsOver)
        {
            // Runs on the first unpaused frame after slow mode ends. It restores the full-band
            // low-pass and pitch and stops slowHeat.
            if (hasSlowedDown)
            {
                //revert music to normal
                musicMixerGroup.audioMixer.SetFloat("lowpassCO", 22000f);
                AS.pitch = 1;

                stopslowheat();

            }


            if (isUpgrading)
            {
                // The upgrade screen runs the world at 5% speed, with physics stepping in
                // proportion.
                Time.timeScale = 0.05f;
                Time.fixedDeltaTime = Time.timeScale * 0.01f;
            }
            else
            {
                // Normal play restores the 0.02 physics step set in Start.
                Time.timeScale = 1;
                Time.fixedDeltaTime = 0.02f;

                cadj.contrast.value = 40f;

                slowindicator.SetActive(false);
            }

        }

        //damage post processing vig
        if (isDamage && !gameIsOver)
        {
            // The fade tracks damageElapsed / damageTime. Halfway through, at 0.75 s, grain is
            // 0.55, vignette 0.2 and aberration 0.355.
            damageElapsed += Time.deltaTime;

            filmgrain.intensity.value = Mathf.Lerp(1f, .1f, damageElapsed / damageTime);

            if (!slowMode)
            {
                vig.color.value = hurtCol;
                vig.intensity.value = Mathf.Lerp(0.4f, 0f, damageElapsed / damageTime);
            }

            caberration.intensity.value = Mathf.Lerp(0.6f, 0.11f, damageElapsed / damageTime);

            // When the fade ends, isDamage is cleared so the values stay at their ends until
            // something else writes them.
            if (damageElapsed >= damageTime)
            {

                isDamage = false;
                damageElapsed = 0;

            }

        }


        //level clear effect -> bloom
        if (gameTimer >= 550)
        {
            // Bloom runs from 30 at gameTimer 550 to 7 at 600, for example 18.5 at 575. Lerp
            // clamps t, so it stays at 7 after that.
            bloom.intensity.value = 30;

            bloom.intensity.value = Mathf.Lerp(30, 7, (gameTimer - 550) / 50f);

        }

        //muzzle flash disappear
        muzzleTimer -= Time.deltaTime * 12;
        // t falls from 1 to 0 as muzzleTimer drains from 0.5, so the light drops from the shot's
        // peak to 2 in about 0.04 scaled seconds.
        muzzleFlash.intensity = Mathf.Lerp(2, muzzleMaxIntensity, muzzleTimer/0.5f);
        if (muzzleTimer <= 0) { muzzleTimer = 0; }


    }

    /// <summary>
    /// The on branch keeps the level from before the boost, and the off branch writes it back.
    /// </summary>
    int backupWEPLEVEL;
    public void energyUp(bool on)
    {
        if (on)
        {
            backupWEPLEVEL = weaponLevel;
            weaponLevel = 10;
            // Level 10 has its own color case in changePLayerColor.
            changePLayerColor();
        }
        else
        {
            changePLayerColor();
            weaponLevel = backupWEPLEVEL;
        }

        
    }


    #region Menu Control Stuff
    /////////////////////////////////////menu control stuff

    public void setSliderValuesOnStart()
    {
        // Loads the saved settings. SFX volume 0..1 maps to -80..0 on the mixer's fxvol; for
        // example, 0.5 gives -40.
        forwardPanFactor = PlayerPrefs.GetFloat("camerapanvalue", 0.3f);
        AS.volume = PlayerPrefs.GetFloat("musicvolume", 0.5f);
        float newV = -((1- PlayerPrefs.GetFloat("sfxvolume",1f))*80f);
        musicMixerGroup.audioMixer.SetFloat("fxvol", newV);
    }

    /// <summary>
    /// Takes effect on the next Update, which reads forwardPanFactor for camera framing, and is
    /// saved for later runs.
    /// </summary>
    public void changeCameraPan(float value)
    {
        forwardPanFactor = value;
        PlayerPrefs.SetFloat("camerapanvalue", value);
    }

    public void changeMusicVolume(float value)
    {
        AS.volume = value;
        PlayerPrefs.SetFloat("musicvolume", value);
    }

    public void changeSFXVolume(float value)
    {
        // Same mapping as at startup: 1 gives 0, and 0 gives -80.
        float newV = -((1 - value) * 80f);

        musicMixerGroup.audioMixer.SetFloat("fxvol", newV);

        PlayerPrefs.SetFloat("sfxvolume", value);

    }

    

    /// <summary>
    /// Applies and saves the setting as 1 or 0.
    /// </summary>
    public void toggleFullScreen(bool T)
    {
        Screen.fullScreen = T;
        PlayerPrefs.SetInt("fullscreen", T ? 1 : 0);
        print($"fullscreen toggled: {T}");
    }

    //MUZZLE FLASH

    public void muzzleFlashFunc(float i)
    {
        // Sets the peak intensity and restarts the 0.5 decay timer that Update drains. shoot
        // passes 35 and shootMissile passes 70.
        muzzleMaxIntensity = i;
        muzzleTimer = 0.5f;
    }

    /////////////////////////////////////end of menu control stuff
    #endregion

    #region overheat bullet time stuff

    private void startslowheat()
    {
        // Adds heat on its own repeating invoke while bullet time lasts, outpacing timerDeci's
        // cooling, until stopslowheat or GameOver cancels it.
        InvokeRepeating("slowHeat", 0, .01f);
        hasSlowedDown = true;
    }

    private void stopslowheat()
    {
        CancelInvoke("slowHeat");
        hasSlowedDown = false;

    }

    private void slowHeat()
    {
        // 2 heat per call; with the base limit of 200, that reaches an overheat after enough calls
        // without any shooting.
        overheatValue += 2;
    }

    #endregion


    #region menu buttons & stuff

    /// <summary>
    /// Pausing closes any open upgrade or mod screen and unfreezes the body, so the pause menu
    /// always replaces it.
    /// </summary>
    public void Pause()
    {


        cameraAudio.PlayOneShot(menuSounds[0]);

        // The high-pass thins the music while paused.
        musicMixerGroup.audioMixer.SetFloat("simplehighpass", 3000);

        playerRB.constraints = RigidbodyConstraints2D.FreezeRotation;
        isUpgrading = false;
        upgradeUI.SetActive(false);
        modUI.SetActive(false);

        gamePaused = true;
        pauseUI.SetActive(true);
        mainUI.SetActive(false);
        filmgrain.intensity.value = 1f;

        defaultPP();

    }



    /// <summary>
    /// Update rewrites Time.timeScale on the next unpaused frame from slowMode and isUpgrading, so
    /// the values set here only hold until then.
    /// </summary>
    public void Resume()
    {
        Time.timeScale = 1f;

        cameraAudio.PlayOneShot(menuSounds[1]);

        //restore the simple highpass
        musicMixerGroup.audioMixer.SetFloat("simplehighpass", 10);

        filmgrain.intensity.value = 0.1f;

        if (slowMode)
        {
            Time.timeScale = 0.2f;
        }
        else
        {
            Time.timeScale = 1f;
        }

        gamePaused = false;
        pauseUI.SetActive(false);
        mainUI.SetActive(true);

    }

    private void setGameOverText()
    {
        // Random.Range with ints excludes the upper bound, so any index of the array can be
        // chosen.
        gameovertext.text = GameOverStatements[Random.Range(0,GameOverStatements.Length)];
    }

    /// <summary>
    /// Resume runs first so the pause state and menus are cleared. The statics are reset before the
    /// loading screen loads scene index 1.
    /// </summary>
    public void Restart()
    {
        Time.timeScale = 1f;

        cameraAudio.PlayOneShot(menuSounds[2]);

        defaultPP();

        Resume();

        Debug.Log("restarted!");

        ResetAllValues();

        loadingscreen.SetActive(true);

        loadingscreen.GetComponent<loadingScreenController>().loadLevel(1);
        
    }





    /// <summary>
    /// Same sequence as Restart, but it loads scene index 0.
    /// </summary>
    public void QuitToMenu()
    {

        cameraAudio.PlayOneShot(menuSounds[3]) ;

        defaultPP();

        //make it so that quit button always works!
        Resume();

        Debug.Log("quitting to menu!");

        loadingscreen.SetActive(true);

        loadingscreen.GetComponent<loadingScreenController>().loadLevel(0);

        ResetAllValues();
    }

    #endregion

    /// <summary>
    /// Restores every static field that gameplay changes. Instance fields such as the mod levels,
    /// slowmodeFactor and slowMode are left alone here.
    /// </summary>
    private void ResetAllValues()
    {
        
        
        beaconsCharged = 0;
        gracePeriod = true;
        onUpgrade = false;
        onMod = false;
        isOnTeleporter = false;
        shieldInScene = false;
        weaponLevel = 1;
        maxHealth = 10;
        overheatLimit = 200;
        orbs = 0;
        P_multipliertimer = 0;
        P_highenergy = 0;
        P_speedtimer = 0;
        gamePaused = false;
        overheatTimer = 0;
        mainUI.SetActive(true);

        gameIsOver = false;

        //time stuff
        Time.timeScale = 1f; //set timescale to normal
        gameTimer = 0;
       
        currentscore = 0;
        playerHealth = 10;
        overheatValue = 0;
        enemieskilled = 0;
        bulletsfired = 0;
    }

    /// <summary>
    /// Moves with MovePosition using the movement read in Update, then sets rotation from mouse or
    /// gamepad aim.
    /// </summary>
    void FixedUpdate()
    {
        //player should not move when gameover
        if (!gameIsOver)
        {
            //move the player
            playerRB.MovePosition(playerRB.position + movement * moveSpeed * Time.fixedDeltaTime);

            // Mouse aim measures from the screen center, which is recomputed each step so a window
            // resize is picked up.
            if (!gamepadControls)
            {
                //Look for direction where mouse is pointing, using Atan2, where there is 3 values, one from to, and in the middle, 
                //an angle which is the direction of the mouse which is always relative to the center of the screen.
                screenCenter = new Vector2(Screen.width / 2f, Screen.height / 2f);
                Vector2 lookDirection = Mouse.current.position.ReadValue() - screenCenter; 

                //-90 converts the 0, 90, 180, and so on value into 0, 360, 180 and so on.
                float angle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg - 90f;
                // For a cursor straight above the center, Atan2 gives 90°, and subtracting 90
                // gives rotation 0. A cursor to the right gives -90.
                playerRB.rotation = angle;
                
            }

            else
            {
                // Gamepad heading has three levels of priority: the Facing stick first, then the
                // movement stick, then lastMoveVector when both are idle.
                if (playercontrols.Controls.Facing.ReadValue<Vector2>() != Vector2.zero)
                {
                    Vector2 lookDirection = playercontrols.Controls.Facing.ReadValue<Vector2>();
                    //-90 converts the 0, 90, 180, and so on value into 0, 360, 180 and so on.
                    float angle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg - 90f;
                    playerRB.rotation = angle;

                    // Stored from either stick, so an idle ship keeps the last direction pushed.
                    lastMoveVector = playercontrols.Controls.Facing.ReadValue<Vector2>();
                }
                if (playercontrols.Controls.Movement.ReadValue<Vector2>() != Vector2.zero)
                {
                    lastMoveVector = playercontrols.Controls.Movement.ReadValue<Vector2>(); //store the last valid move vector
                }

                if (playercontrols.Controls.Facing.ReadValue<Vector2>() == Vector2.zero)
                {
                    if (playercontrols.Controls.Movement.ReadValue<Vector2>() != Vector2.zero) //point in the desired moving direction
                    {
                        Vector2 lookDirection = playercontrols.Controls.Movement.ReadValue<Vector2>();
                        //-90 converts the 0, 90, 180, and so on value into 0, 360, 180 and so on.
                        float angle = Mathf.Atan2(lookDirection.y, lookDirection.x) * Mathf.Rad2Deg - 90f;
                        playerRB.rotation = angle;
                    }
                }


                if (playercontrols.Controls.Facing.ReadValue<Vector2>() == Vector2.zero)
                {
                    // With both sticks idle, the ship turns back to lastMoveVector. At its initial
                    // zero value, Atan2(0, 0) is 0, which gives rotation -90.
                    if (playercontrols.Controls.Movement.ReadValue<Vector2>() == Vector2.zero)//not moving though, point in the secondary last moved direction
                    {
                        //-90 converts the 0, 90, 180, and so on value into 0, 360, 180 and so on.
                        float angle = Mathf.Atan2(lastMoveVector.y, lastMoveVector.x) * Mathf.Rad2Deg - 90f;
                        playerRB.rotation = angle;
                    }
                }

            }
        }
    }

    /// <summary>
    /// Only shows the mini-monitor label for each pickup tag; the pickup's effects are applied
    /// elsewhere.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("p_speed"))
        {
            MMtxt.color = Color.white;
            MMtxt.fontSize = 10;
            MMfadeout("SPEED+");

        }

        if (other.gameObject.CompareTag("p_shield"))
        {
            MMtxt.color = Color.white;
            MMtxt.fontSize = 10;
            MMfadeout("SHIELD");
        }

        if (other.gameObject.CompareTag("p_multiplier"))
        {
            MMtxt.color = Color.white;
            MMtxt.fontSize = 10;
            MMfadeout("SCORE BOOST");
        }

        if (other.gameObject.CompareTag("p_health"))
        {
            MMtxt.color = Color.white;
            MMtxt.fontSize = 10;
            MMfadeout("HEALTH+");
        }

        if (other.gameObject.CompareTag("p_antioverheat"))
        {
            MMtxt.color = Color.white;
            MMtxt.fontSize = 10;
            MMfadeout("DAMAGE BOOST");
        }
    }

    #region shooting

    /// <summary>
    /// Spawns one or more bullets, each turned by a random spread that widens as heat rises.
    /// </summary>
    void shoot()
    {
        cameraAudio.PlayOneShot(bulletSound,0.2f);

        muzzleFlashFunc(35);

        //shoot single bullet

        if (spreadLevel < 1)
        {
            // Spread is ±20° times the heat fraction. At heat 100 of 200, each bullet deviates up
            // to ±10°.
            float heatRatio = overheatValue / overheatLimit;
            GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation * Quaternion.Euler(0f, 0f, Random.Range(-20f*heatRatio, 20f*heatRatio)));
            // A single shot costs 11 heat; spread volleys cost more below.
            overheatValue += 11;

            if (octaShot)
            {
                // Eight extra bullets at 0°, 45° and so on up to 315°, on top of the main one, so
                // the forward direction gets two bullets.
                for(int i = 1; i <= 8; i++)
                {
                    Instantiate(bulletPrefab, firePoint.position, firePoint.rotation * Quaternion.Euler(0f, 0f, (i-1)*45) * Quaternion.Euler(0f, 0f, Random.Range(-20f * heatRatio, 20f * heatRatio)));
                        }
            }
        }

        //shoot multiple bullets, where spreadLevel is the amount of bullets shot:

        else if (spreadLevel >= 1) //and level 4
        {                        
            // Integer division gives 45 / (spreadLevel + 2): 15 at level 1, 11 at level 2, 9 at
            // level 3 and 7 at level 4.
            float spreadAngle = 45 / (spreadLevel + 2); //45f by default on 2f add, 22.5 default on 3f add, 11f default on 4f add, max
            // Heat per volley is 11 + 1.2 × spreadLevel, for example 13.4 at level 2. It is added
            // before the loop, so each bullet's heatRatio already includes it.
            overheatValue += 11 + (spreadLevel * 1.2f);

            // spreadLevel + 1 bullets at angles 22.5 - spreadAngle × i. Level 1 gives 7.5° and
            // -7.5°; level 2 gives 11.5°, 0.5° and -10.5°.
            for (int i = 1; i <= spreadLevel+1; i++)
            { 
                float heatRatio = overheatValue / overheatLimit;
                GameObject bullet = Instantiate(bulletPrefab, firePoint.position, firePoint.rotation * Quaternion.Euler(0f, 0f, 22.5f) * Quaternion.Euler(0f, 0f, (spreadAngle) * (-i)) * Quaternion.Euler(0f, 0f, Random.Range(-20f * heatRatio, 20f * heatRatio)));
                
                
            }
        }

    }

    /// <summary>
    /// A missile costs 60 heat, almost a third of the base 200 limit, and fires straight along
    /// firePoint with no spread.
    /// </summary>
    void shootMissile()
    {

        cameraAudio.PlayOneShot(missleSound, 0.6f);

        muzzleFlashFunc(70);


        GameObject missile = Instantiate(missilePrefab, firePoint.position, firePoint.rotation);


        overheatValue += 60;
    }

    #endregion

    /// <summary>
    /// Each tick advances the stage clock and cools both heat and the overheat countdown by 1. The
    /// values below 0 are clamped in Update.
    /// </summary>
    private void timerDeci()
    {
        gameTimer += 1;
        overheatValue -= 1;
        overheatTimer -= 1;
    }

    void GameOver()
    {

        //death sound
        AudioSource.PlayClipAtPoint(deathSound, playercam.transform.position, PlayerPrefs.GetFloat("sfxvolume", 1f)*0.6f);



        musicMixerGroup.audioMixer.SetFloat("simplehighpass", 2000);

        AS.Stop();
        AS.clip = gameoverBuzz;
        AS.loop = true;
        AS.Play();

        slowMode = false;

        // Death plays out at 20% speed, with physics stepping in proportion. Update leaves time
        // scale alone once gameIsOver is set.
        Time.timeScale = 0.2f;

        Time.fixedDeltaTime = Time.timeScale * 0.01f;

        //player disappear.
        GetComponent<CircleCollider2D>().enabled = false;

        GameObject boom = Instantiate(deathExplosion, transform.position, transform.rotation);

        // Stops the bullet-time heat invoke if the ship dies in slow mode.
        CancelInvoke("slowHeat"); //if player is dead during bullet time, stop raising overheat



        wb.temperature.value = 0f;
        vig.intensity.value = 0f;
        caberration.intensity.value = 0f;
        filmgrain.intensity.value = 1f;

        gameoverUI.SetActive(true);
        mainUI.SetActive(false);
        upgradeUI.SetActive(false);
        pauseUI.SetActive(false);

        gameIsOver = true;
        playerRB.constraints = RigidbodyConstraints2D.FreezeAll;

        // Stopping the tick freezes gameTimer, so BestTime and the totals record the time of
        // death.
        CancelInvoke("timerDeci");



        // Runs with cheatsUsed false, including when every record and total is written.
        if (!cheatsUsed)
        {
            HiScore();
            BestTime();
            SavingTotalData();
        }

        playerSprite.color = deathcolor;

        Debug.Log("GAME OVER!");

        // Shows the endless-mode game-over panel and hides the level one.
        endlessGOUI.SetActive(true);
        levelGOUI.SetActive(false);
    }

    public void HiScore()
    {
        // Uses >=, so matching the record rewrites the same value.
        if (currentscore >= hiscore)
        {
            PlayerPrefs.SetInt("hiscorePLANE", currentscore);
            PlayerPrefs.Save(); //dont forget this.
        }
    }

    public void BestTime()
    {
        if (gameTimer >= besttime)
        {
            PlayerPrefs.SetInt("besttimePLANE", gameTimer);
            PlayerPrefs.Save(); //dont forget this.
        }
    }

    /// <summary>
    /// Adds this run's bullets-fired calls, kills, ticks, score and one game to the lifetime
    /// totals, then saves once.
    /// </summary>
    public void SavingTotalData()
    {
        int BulletsShot = PlayerPrefs.GetInt("totalbulletsfired", 0);
        BulletsShot = BulletsShot + bulletsfired;
        PlayerPrefs.SetInt("totalbulletsfired", BulletsShot);

        int EnemiesKilled = PlayerPrefs.GetInt("totalenemieskilled", 0);
        EnemiesKilled = EnemiesKilled + enemieskilled;
        PlayerPrefs.SetInt("totalenemieskilled", EnemiesKilled);

        int TimePlayed = PlayerPrefs.GetInt("totaltimeplayed", 0);
        TimePlayed = TimePlayed + gameTimer;
        PlayerPrefs.SetInt("totaltimeplayed", TimePlayed);

        int Scoreadded = PlayerPrefs.GetInt("totalscoregained", 0);
        Scoreadded = Scoreadded + currentscore;
        PlayerPrefs.SetInt("totalscoregained", Scoreadded);

        int GamesPlayed = PlayerPrefs.GetInt("totalgamesplayed", 0);
        GamesPlayed++;
        PlayerPrefs.SetInt("totalgamesplayed", GamesPlayed);

        print("Saved progress!");

        PlayerPrefs.Save(); //dont forget this.
    }

    //Minimonitor Control
    public void MMfadeout(string txt)
    {
        // Plays the fade from normalized time 0 on the default layer, so a new message restarts
        // the animation even mid-fade.
        MMtxt.text = txt;
        MM_animator = MM_object.GetComponent<Animator>();
        MM_animator.Play("minimonitor_fadeout", -1, 0);
    }

    /// <summary>
    /// The sound always plays. The visual hit effects start only while alive and not on the upgrade
    /// screen, and Update fades them out.
    /// </summary>
    public void damage()
    {

        cameraAudio.PlayOneShot(damageSound);

        if (!gameIsOver &&!isUpgrading)
        {
            isDamage = true;
            damageElapsed = 0;
            filmgrain.intensity.value = 0.8f;
            vig.intensity.value = 0.6f;
            caberration.intensity.value = 0.6f;
        }
        
    }

    /// <summary>
    /// Puts every effect Update animates back to its resting value and cancels a running damage
    /// fade.
    /// </summary>
    public void defaultPP()
    {
        isDamage = false;
        damageElapsed = 0;
        filmgrain.intensity.value = 0.1f;
        wb.temperature.value = 0f;
        vig.intensity.value = 0f;

        cadj.contrast.value = 40f;

        caberration.intensity.value = 0.11f;

    }

    /// <summary>
    /// Heat price is limit - 150, so 200 gives 50 and 250 gives 100. Health price is 5 × maxHealth,
    /// so 10 gives 50 and 15 gives 75.
    /// </summary>
    public void refreshPrices ()
    {
        //refresh the price of the things that need refreshing

        ////Heat limit price

        upgradeHeatPrice = (int)(overheatLimit - 200 + 50);

        ////Health limit price

        upgradeHealthPrice = (int)(50 * (maxHealth / 10));

        ////Slowmode price

        if(slowmodeFactor > 0.05f)
        {
            // The cast happens before the multiply, so a factor of 0.3 gives (int)3.33 = 3, for a
            // price of 75.
            upgradeSlowModePrice = (int)(1 / slowmodeFactor) * 25;
            slowmodePrice.text = upgradeSlowModePrice.ToString();

        }
        else if (slowmodeFactor == 0.05f)
        {
            slowmodePrice.text = "MAX";
        }



        slowmodePhase.text = slowmodeFactor.ToString();

        ////Weapon level

        //changing weapon level

        //firepower

        if (weaponLevel < 4)
        {
            // Weapon price is 100 × level, so level 1 costs 100 and level 3 costs 300; from level
            // 4 up the label shows MAX.
            upgradeWeaponPrice = 100 * weaponLevel;
            weaponPrice.text = upgradeWeaponPrice.ToString();

        }

        else
        {
            upgradeWeaponPrice = 0;
            weaponPrice.text = "MAX";
            
        }

        ////update the prices in the text
        heatPrice.text = upgradeHeatPrice.ToString();

        healthPrice.text = upgradeHealthPrice.ToString();

        //cheesy update all the phase displays

        heatPhase.text = overheatLimit.ToString();

        healthPhase.text = maxHealth.ToString();

        weaponPhase.text = weaponLevel.ToString();


        orbCount.text = orbs.ToString();

        orbcount2.text = orbs.ToString();


        //---Modding stats

        SpreadPrice = 100 + (spreadLevel * 75);
        // Mod prices rise by 75 per level from different bases. For example, spread at level 2
        // costs 100 + 150 = 250, the same formula upgradeSpreadValue checks.
        FireRatePrice = 75 + (firerateLevel * 75);
        MissileRadiusPrice = 75 + (blastLevel * 75);
        MissileSpeedPrice = 50 + (MspeedLevel * 75);

        //if not max, show prices

        if (spreadLevel < 4)
        {
            SpreadPriceT.text = SpreadPrice.ToString();
        }
        else
        {
            SpreadPriceT.text = "MAX";
        }

        if (firerateLevel < 4)
        {
            FireRatePriceT.text = FireRatePrice.ToString();
        }
        else
        {
            FireRatePriceT.text = "MAX";
        }

        if (blastLevel < 4)
        {
            MissileRadiusPriceT.text = MissileRadiusPrice.ToString();
        }
        else
        {
            MissileRadiusPriceT.text = "MAX";
        }

        if(MspeedLevel < 4) 
        {
            MissileSpeedPriceT.text = MissileSpeedPrice.ToString();
        }
        else
        {
            MissileSpeedPriceT.text = "MAX";
        }

        //not enough orb flash here

        if(orbIsFlashing)
        {
            // The flash counts down in scaled seconds. With the screen holding time scale at 0.05,
            // the 0.1 s flash lasts about 2 real seconds.
            flashDuration -= Time.deltaTime;
        }

        if(flashDuration <= 0 && orbIsFlashing)
        {
            orbIsFlashing = false;
            flashDuration = 0;
        }

        // flashDuration × 10 runs from 1 down to 0, fading the counters from the warning color
        // back to their normal color.
        orbCount.color = Color.Lerp(orbinitial, orbwrong, flashDuration*10);
        orbcount2.color = Color.Lerp(orbinitial, orbwrong, flashDuration * 10);

    }


    //Info Descriptions

    public void cursorNotOnButton ()
    {
        // Shown when the pointer leaves an upgrade or mod button.
        upgradeInfoText.text = "Press SPACE again to quit upgrade screen.";
        modInfoText.text = "Press SPACE to again to quit modding screen.";
    }

    public void FirepowerInfo ()
    {
        upgradeInfoText.text = "Increases the damage of your projectiles.";
    }

    public void MaxHealthInfo()
    {
        upgradeInfoText.text = "Increases the maximum value of health.";
    }

    public void HeatResistanceInfo()
    {
        upgradeInfoText.text = "Increases the threshold of overheating.";
    }

    public void SlowModeInfo()
    {
        upgradeInfoText.text = "Increase how much you slow down time during bullet time.";
    }

    //Modding ones

    public void SpreadFactorInfo ()
    {
        modInfoText.text = "Increases the amount of projectiles fired at a time, and spreads them apart.";
    }

    public void FireRateInfo()
    {
        modInfoText.text = "Increases the rate of projectiles shot.";
    }

    public void ExplosionRadiusInfo()
    {
        modInfoText.text = "Increases the explosion radius of the blast projectiles.";
    }

    public void MissileSpeedInfo()
    {
        modInfoText.text = "Increases the speed of the blast projectiles.";
    }

    //not enough orbs flash

    public void orbFlash()
    {
        // Each failed purchase restarts the flash at full length, so repeated clicks keep the
        // counters red.
        print("not enough orbs!");

        //change to avoid spam upgrade errors
        orbIsFlashing = false;

        if(!orbIsFlashing)
        {
            flashDuration = 0.1f;
            orbIsFlashing = true;
        }
        


    }

    //upgradephase!

    public void upgradeSlowMode()
    {
        // Charges the same price refreshPrices shows. Each purchase lowers the factor by 0.1 while
        // it is at least 0.2, otherwise it drops to 0.05, where further purchases are refused.
        if(orbs >= (int)(1/slowmodeFactor) * 25 && slowmodeFactor > 0.05f)
        {
            orbs -= (int)(1 / slowmodeFactor) * 25;

            if(slowmodeFactor >= 0.2)
            {
                slowmodeFactor -= 0.1f;
            }
            else if (slowmodeFactor < 0.2)
            {
                slowmodeFactor = 0.05f;
            }

            print("upgraded slowmode!");
            cameraAudio.PlayOneShot(upgrade);
        }
        else
        {

            if(slowmodeFactor == 0.05f)
            {
                print("max slowmode level reached!");
            }
            else orbFlash();
        }
    }

    //test upgrade stuffs

    public void upgradeHeatLimit()
    {
        // Each purchase raises both the limit and the next price by 50, and clears current heat.
        if(orbs >= overheatLimit - 200 + 50)
        {
            orbs -= overheatLimit - 200 + 50;
            overheatLimit += 50;
            overheatValue = 0;
            // normal mm upgrade sfx
            print("upgraded heat limit!");

            cameraAudio.PlayOneShot(upgrade);
        }

        else
        {
           
            orbFlash();
        }

    }

    public void upgradeMaxHealth()
    {
        // Adds 5 to the cap only; current health is not raised here.
        if (orbs >= (int)(50 * (maxHealth / 10)))
        {
            orbs -= (int)(50 * (maxHealth / 10));
            maxHealth += 5;

            cameraAudio.PlayOneShot(upgrade);
            print("upgraded max health!");
        }

        else
        {
            orbFlash(); 
        }
    }

    //weapon level 1-3, 0=boat only
    public void changePLayerColor()
    {
        // Levels 0 to 3 and 10 each have a color, and any other value falls back to blue.
        switch (weaponLevel)
        {
            case 0:
                playerSprite.color = blue;
                break;
            case 1:
                playerSprite.color = orange;
                break;
            case 2:
                playerSprite.color = pink;
                break;
            case 3:
                playerSprite.color = purple;
                break;
            case 10:
                playerSprite.color = ultra;
                break;
            default:
                playerSprite.color = blue;
                break;
        }
    }

    public void upgradeWeaponLevel()
    {
       // Checks the orb cost before the max-level check. The color is set from the level as it was
       // before the increment.
       if (orbs >= (100 * weaponLevel))
        {
            if (weaponLevel < 4)
            {
                //change playercolor:
                changePLayerColor();

                orbs = orbs - (100 * weaponLevel);
                weaponLevel += 1;

                cameraAudio.PlayOneShot(upgrade);
            }

            else
            {
                print("max level reached!");
                
            } 
        }
       else
        {
            orbFlash();
        }


    }

    //MODDING SHIT

    public void upgradeSpreadValue()
    {
        // The guard refuses a purchase at level 4; otherwise the orb shortfall triggers the flash.
        if ((orbs >= (100 + (spreadLevel*75))) && spreadLevel < 4)
        {
            orbs -= (100 + (spreadLevel * 75));
            spreadLevel += 1;

            print("upgraded spread level!");

            // Advances the on-screen segment bar to match the new level.
            segmentedSV.GetComponent<segmentedBar>().upgrade();

            cameraAudio.PlayOneShot(upgrade);
           
        }
        else
        {
            if(spreadLevel >= 4)
            {
                print("max level reached");
            }

            else
            orbFlash();
        }
    }

    public void upgradeFireRateLevel()
    {
        if ((orbs >= (75 + (firerateLevel * 75))) && firerateLevel < 4)
        {
            orbs -= (75 + (firerateLevel * 75));
            firerateLevel += 1;
            
            print("upgraded fire rate level!");

            segmentedFRL.GetComponent<segmentedBar>().upgrade();

            cameraAudio.PlayOneShot(upgrade);
        }
        else
        {
            if (firerateLevel >= 4)
            {
                print("max level reached");
            }

            else
                orbFlash();
        }
    }

    //blast radius
    public void upgradeMissileRadius()
    {
        if ((orbs >= (75 + (blastLevel * 75))) && blastLevel < 4)
        {
            orbs -= (75 + (blastLevel * 75));
            blastLevel += 1;

            print("upgraded blast radius");

            segmentedMR.GetComponent<segmentedBar>().upgrade();

            cameraAudio.PlayOneShot(upgrade);
        }
        else
        {
            if (blastLevel >= 4)
            {
                print("max level reached");
            }
            else
                orbFlash();
        }

    }

    public void upgradeMissileSpeed()
    {
        // Missile speed starts cheaper, at a base of 50, and also rises by 75 per level.
        if ((orbs >= (50 + (MspeedLevel * 75))) && MspeedLevel < 4)
        {
            orbs -= (50 + (MspeedLevel * 75));
            MspeedLevel += 1;



            print("upgraded missile speed!");

            // Publishes the level through the static bulletspeed.
            bulletspeed = MspeedLevel;

            segmentedMS.GetComponent<segmentedBar>().upgrade();

            cameraAudio.PlayOneShot(upgrade);

            

        }
        else
        {
            if (MspeedLevel >= 4)
            {
                print("max level reached");
            }
            else
                orbFlash();
        }

    }

    //TELEPORTING

    private void Teleport()
    {
        //find teleporters of similar color:

        foreach (GameObject teleporter in GameObject.FindGameObjectsWithTag("teleporter"))
        {
            // Collects every teleporter whose color matches currentTeleportCode. The list can
            // include the one the player stands on.
            if (teleporter.GetComponent<teleporterScript>().colorCode == currentTeleportCode)
            {
                teleporterListColor.Add(teleporter);

            }
        }

        if (teleporterListColor.Count == 0)
        {
            print("no teleporters found");

        }
        else
        {
            MMfadeout("TELEPORTED");

            // Int Random.Range excludes Count, so any matching teleporter can be the destination.
            int randomIndex = Random.Range(0, teleporterListColor.Count);

            GameObject randomTeleporter = teleporterListColor[randomIndex];

            // The teleporter the player stood on carries this tag. It is drained and disabled
            // before the player moves, and the destination is disabled afterwards.
            GameObject ogTeleporter = GameObject.FindGameObjectWithTag("nottheteleporter"); //only one gameobject with this tag exists

            ogTeleporter.GetComponent<teleporterScript>().disableTeleporter();

            //set charge to 0 and disable teleporter
            ogTeleporter.GetComponent<teleporterScript>().charge = 0;

            //set player to random teleporter position

            Vector2 newposition = randomTeleporter.transform.position;

            // Moves the object tagged player by setting its transform directly, not through the
            // Rigidbody2D.
            GameObject.FindGameObjectWithTag("player").transform.position = newposition;

            cameraAudio.PlayOneShot(teleportSound);

            randomTeleporter.GetComponent<teleporterScript>().disableTeleporter();


        }

        // Cleared on both paths so the next call starts with an empty list.
        teleporterListColor.Clear();
    }

    public void playPowerupSound()
    {
        cameraAudio.PlayOneShot(powerupSound);
    }

    /// <summary>
    /// Saved to PlayerPrefs as 1 or 0 and kept in a static for other scripts to read.
    /// </summary>
    public void toggleHelpTextForDevices(bool T)
    {
        showDeviceHelp = T;
        PlayerPrefs.SetInt("showdevicehelp", T ? 1 : 0);
        print($"showdevicehelp toggled: {T}");
    }
    /// <summary>
    /// Only logs here; extremeMode itself is what marks the run as cheated in Start.
    /// </summary>
    void ExtremeMode()
    {
        print("extreme mode activated");
    }
}
