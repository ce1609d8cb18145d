/*
 * Moves a ball that hops forward across tiles. A tap sets a jump request in Update, FixedUpdate
 * turns it into velocity once the ball is grounded, and collision callbacks register each landing,
 * score it and fill a fever meter. Ten landings in a row, with no long stay on the ground, start a
 * timed fireball mode on levels 2 and up; Update drains it and ends it with a blink. Trigger
 * contacts handle enemies and pickups, and the static isGameOver flag shared by all instances
 * gates input, physics and collisions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerJump : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the player once Awake has run; a later instance
    /// overwrites it.
    /// </summary>
    public static PlayerJump instance;

    [Header("Player Jump Value----")]
    public float gravitySpeed;
    public float jumpSpeed;
    /// <summary>
    /// Forward z speed applied on every jump; SetMaxSpeed multiplies it instead of setting it.
    /// </summary>
    public float maxSpeed;

    [Header("  ")]
    public float playerNextZ;
    /// <summary>
    /// Makes the fall-off handling in Update run only once.
    /// </summary>
    private bool isUnderOrgin;
    private bool jumpbool;
    private bool startJumpbool;
    private bool objectmoving;
    private Rigidbody rb;

    [Header("ParticleSystem-------")]
    public GameObject BlastParticle;
    public GameObject ringParticle;
    public GameObject tailtParticle;
    public GameObject levelendParticle;
    [Header("UI-------------------")]
    public GameObject resetBtn;
    public GameObject touchButton;
    [Header("Sounds---------------")]
    public GameObject jump;
    public GameObject GameOver;
    [Header("PopUp System---------")]
    public GameObject plusfiveAnim;
    public GameObject FireAlpha;
    private Material mFireAlpha;
    [Header("Character Animation")]
    public Animator anim;
    public Animator BounceAnimator;
    public GameObject BounceObj;
    /// <summary>
    /// Seconds spent touching the ground since the last landing; OnCollisionStay reads it to detect
    /// a hold.
    /// </summary>
    private float holdinterval;
    /// <summary>
    /// Landings in the current streak, kept as a float so tapcount / 5 and tapcount / 3 divide
    /// without truncating.
    /// </summary>
    private float tapcount;
    public static bool isGameOver;
    [Header("Fever Meter---------")]
    public Image FeverMeter;
    public Image FireBall;
    public GameObject FeverPowerUp;
    public GameObject FeverCover;
    public GameObject FeverParticle;
    public ParticleSystem FireParticle;
    private ParticleSystem.EmissionModule eFireParticle;
    private ParticleSystem.MainModule mFireParticle;
    private bool ispowerup;
    private Vector3 PlayerStartPos;
    private float PowerUpStartTime;
    /// <summary>
    /// Raised when the fireball fade finishes and reset only in Start, so the meter fills, and
    /// fever starts, at most once per instance.
    /// </summary>
    private int PowerUpCount;
    private float PowerUpOffset = 21;
    private CompleteCameraController CameraScript;
    public Transform RollingMesh;
    public bool isPickupPowerUpActivated;
    [HideInInspector]
    public int coin2X = 1;
    private bool isBouncing = true;
    private bool isGrounded = true;
    private bool isFeverMode;
    /// <summary>
    /// Seconds left in which ten landings play the Bonus sound; it counts down only while
    /// startJumpbool is true.
    /// </summary>
    private float moveInterval = 4f;

    private int AdsCounter2;
    public GameObject SaveMePopUp;
    private Vector3 playercenter;
    private bool Alignbool;
    private float StartTime;
    public GameObject CurrentGround;
    private bool IsFireBallLerp;
    private float FireStart, FireEnd;
    public GameObject SphereBlast;
    private bool isDoubleJump = true;
    private int jumpcount;
    private GameObject previousGameObject;
    private GameObject FirstGround;
    public int noOfTaps;
    [HideInInspector]
    public bool IsFreezeEnemy;
    private bool IsDoubleJump;
    private bool isfreeze;
    public GameObject sheild;
    /// <summary>
    /// Input is ignored and the idle spin runs until EnableTaptoStart or rewardSaveme sets this.
    /// </summary>
    private bool TapToStart;

    private void Awake()
    {
        instance = this;
    }

    private void Start() 
    {
        AdsCounter2 = PlayerPrefs.GetInt("AdsCounter2");
        FeverCover.SetActive(false);
        PowerUpCount = 0;
        // The particle modules are cached once; they are structs that write through to
        // FireParticle.
        mFireParticle = FireParticle.main;
        eFireParticle = FireParticle.emission;
        eFireParticle.rateOverDistance = 0;
        mFireAlpha = FireAlpha.GetComponent<MeshRenderer>().material;
        
        // Applies the chosen material and mesh to BounceObj's first child; ResetClaimedPlayer
        // repeats the same two steps.
        BounceObj.transform.GetChild(0).GetComponent<MeshRenderer>().material = GameManager.Instance.SetplayerMaterial();
        BounceObj.transform.GetChild(0).GetComponent<MeshFilter>().mesh = GameManager.Instance.SetPlayerMesh();
        playercenter = transform.position;
        rb = GetComponent<Rigidbody>();
        CameraScript = FindObjectOfType<CompleteCameraController>();
        FireStart = 1;
        FireEnd = 0;
        GameManager.Instance.GetLevelNumber();
        UIManager.Instance.GetScore();
    }

    private void Update()
    {

        if (!TapToStart)
        {
            RollingMesh.rotation *= Quaternion.Euler(0f, 0.3f, 0f);
        }

        if (Input.touchCount > 0 && !isGameOver)
        {
            // A touch over a UI element is skipped, so pressing a button does not also jump; only
            // the first touch's Began phase counts.
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    TouchInputFromButton();
                }
            }
        }
        if (IsFireBallLerp)
        {
            // Mathf.Lerp clamps t, so alpha falls from 1 to 0 over one second of elapsed time; the
            // drain block below also resets PowerUpStartTime, so both blocks share that timer.
            mFireAlpha.color = new Color(1, 1, 0, Mathf.Lerp(FireStart, FireEnd, Time.time - PowerUpStartTime));
            // The exact comparison works because a Lerp with t ≥ 1 returns FireEnd exactly.
            if (mFireAlpha.color.a == FireEnd)
            {
                IsFireBallLerp = false;
                PowerUpCount++;
                eFireParticle.rateOverTime = 0;
            }
        }
        if (ispowerup)
        {
            // Removes 0.1 every 0.3 s, so a full meter of 1.0 empties in ten steps, about 3
            // seconds.
            if (Time.time - PowerUpStartTime > 0.3f)
            {
                FeverMeter.fillAmount -= 0.1f;
                mFireAlpha.color = new Color(1, 1, 0, FeverMeter.fillAmount);
                PowerUpStartTime = Time.time;
            }
            if (FeverMeter.fillAmount <= 0)
            {
                FeverCover.SetActive(false);
                FeverParticle.SetActive(false);
                ispowerup = false;
                FireBall.gameObject.SetActive(false);
                UIManager.Instance.OnPowerActiveEvent("fireball", "power_up_deactivated");
                // Starts the blink, which clears isPickupPowerUpActivated when it ends, so enemy
                // immunity outlasts fever by about 2 seconds.
                StartCoroutine("BlinkPlayer");
            }
        }
        // Falling below y = -24 freezes the body and shows the reset panel without setting
        // isGameOver.
        if (transform.position.y < -24f && !isUnderOrgin)
        {
            AudioManager.Instance.PlayAudio(AudioName.GameOver);
            rb.isKinematic = true;
            UIManager.Instance.UpdateResetPannel();
            isUnderOrgin = true;
        }
        if (isBouncing && BounceObj.activeSelf)
        {
            // Scrubs the bounce clip by forward position, one cycle per 3.5 units of z. For
            // example, z = 8.75 gives 1.75 / 3.5 = 0.5, the middle of the clip.
            BounceAnimator.Play("playerbounce", 0, (transform.position.z % 3.5f) / 3.5f); //playerbounce
            RollingMesh.rotation *= Quaternion.Euler(2.5f, 0.5f, 0.5f);
        }
        if (startJumpbool)
        {
            moveInterval -= Time.deltaTime;
        }
        if (tapcount >= 10f && moveInterval >= 0)
        {
            AudioManager.Instance.PlayAudio(AudioName.Bonus);
            moveInterval = 4;
            tapcount = 0;
        }
        // After landing on an AlignTile within ±1.2 of the centre, x eases to 0. t = elapsed × 2
        // reaches 1 after 0.5 s, which sets x to exactly 0 and ends the step. y and z stay pinned
        // at their landing values while this runs.
        if ((transform.position.x < 1.2f && transform.position.x > -1.2f) && Alignbool)
        {
            playercenter.x = Mathf.Lerp(transform.position.x, 0, (Time.time - StartTime) * 2);
            transform.position = playercenter;
            if (transform.position.x == 0)
            {
                Alignbool = false;
            }
        }
    }

    private void FixedUpdate()
    { 
        if (isGameOver)
            return;
        // The request stays set until the ball is grounded, so a tap in mid-air is stored and
        // fires on the next landing.
        if (jumpbool && isGrounded)
        {
            if (ispowerup)
            {
                AudioManager.Instance.PlayAudio(AudioName.JumpFeverMode);
            }
            else
            {
                AudioManager.Instance.PlayAudio(AudioName.Jump);
            }
            Alignbool = false;
            // Detaches the ball from any MovingTile it was riding.
            transform.parent = null;
            // Replaces the whole velocity, so sideways drift is cleared on every jump.
            rb.velocity = new Vector3(0, jumpSpeed, maxSpeed);
            isGrounded = false;
            jumpbool = false;
        }
        // Extra gravity is applied on every physics step, grounded or not; in FixedUpdate
        // Time.deltaTime returns the fixed step.
        Vector3 vel = rb.velocity;
        vel.y -= gravitySpeed * Time.deltaTime;
        rb.velocity = vel;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (isGameOver)
            return;

        if (col.gameObject.tag == "Ground" || col.gameObject.tag == "MovingTile" || col.gameObject.tag == "AlignTile")
        {
            // Only the first contact after being airborne counts as a landing; further contacts
            // while grounded change nothing here.
            if (!isGrounded)
            {
                if (GameManager.IsBonusLevel)
                {
                    // On bonus levels the first tile is remembered. Every later landing on a new
                    // tile other than that first one plays Bonus and reveals the text for that
                    // tile's ID.
                    if (CurrentGround == null)
                    {
                        CurrentGround = col.gameObject;
                        FirstGround = col.gameObject;
                    }
                    else if (CurrentGround.GetHashCode() != col.gameObject.GetHashCode() && col.gameObject.GetHashCode() != FirstGround.GetHashCode())
                    {
                        AudioManager.Instance.PlayAudio(AudioName.Bonus);
                        PoolManager.Instance.MakeTextVisible(col.gameObject.GetComponent<Tile>().ID);
                        CurrentGround = col.gameObject;
                    }
                }
                // Compares tiles by name, not by identity; CurrentGround must already hold a tile
                // for this check to run.
                if (IsFreezeEnemy && CurrentGround.name != col.gameObject.name && col.gameObject.GetComponent<Tile>() != null)
                {
                    col.gameObject.GetComponent<Tile>().FreezeEnemies(false);
                }
                // CurrentGround tracks the last Tile landed on; CurrentTile returns it and the
                // freeze pickup acts on it.
                if (col.gameObject.GetComponent<Tile>() != null)
                {
                    CurrentGround = col.gameObject;
                }
                if (!GameManager.IsBonusLevel)
                {
                    FindObjectOfType<ProgressBar>().UpdateProgressBar();
                }
                if (col.gameObject.tag == "MovingTile")
                {
                    // Parenting lets the ball ride the tile; the jump in FixedUpdate unparents it.
                    transform.parent = col.gameObject.transform;
                    if (ispowerup || isPickupPowerUpActivated)
                    {
                        col.gameObject.transform.root.GetComponent<Tile>().FreezeTiles(false);
                    }
                }
                if (col.gameObject.tag == "AlignTile")
                {
                    playercenter = transform.position;
                    Alignbool = true;
                    StartTime = Time.time;
                }
                ringParticle.GetComponent<ParticleSystem>().Play();
                // Each landing scores coin2X points and is counted in noOfTaps, which is saved to
                // PlayerPrefs.
                FindObjectOfType<UIManager>().UpdateScore(coin2X);
                isGrounded = true;
                startJumpbool = true;
                holdinterval = 0f;
                noOfTaps++;
                PlayerPrefs.SetInt("noOfTaps", noOfTaps);
                // During fever or a pickup power-up the streak does not advance.
                if (ispowerup)
                {
                    return;
                }
                if (isPickupPowerUpActivated)
                {
                    return;
                }
                tapcount++;
                if (GameManager.Instance.GetLevelNumber() < 2)
                {
                    return;
                }
                if (tapcount <= 5 && PowerUpCount < 1)
                {
                    // Landings 1 to 5 raise alpha to 0.2, 0.4 … 1.0.
                    mFireAlpha.color = new Color(1, 1, 0, tapcount / 5);
                }
                if (PowerUpCount < 1)
                {
                    // Each landing adds 0.1, so ten landings fill the meter. Emission and size
                    // grow with the streak; for example, tapcount 6 gives a start size of 2.
                    FeverMeter.fillAmount += 0.1f;
                    eFireParticle.rateOverDistance = tapcount;
                    mFireParticle.startSize = tapcount / 3;
                }
                if (tapcount >= 10f && PowerUpCount < 1)
                {
                    FeverCover.SetActive(true);
                    Tile thistile = col.gameObject.GetComponent<Tile>();
                    // Distance in z from the ball to the end of the current tile's steps, less 7;
                    // only the fallback below adds NextTileLength. E.g. TileSteps 5, ball 3.5 past
                    // the tile origin: 17.5 - 3.5 - 7 = 7.
                    PowerUpOffset = (thistile.TileSteps * 3.5f) - (transform.position.z - col.gameObject.transform.position.z) - 7f;
                    // For example, TileSteps 4 and the ball 7 past the tile origin give 14 - 7 - 7
                    // = 0, below 10.5, so the next tile's length is added.
                    if (PowerUpOffset < 10.5)
                    {
                        PowerUpOffset = (thistile.TileSteps * 3.5f) - (transform.position.z - col.gameObject.transform.position.z) + thistile.NextTileLength - 7f;
                    }
                    tapcount = 0;
                    eFireParticle.rateOverDistance = 0;
                    eFireParticle.rateOverTime = 0;
                    mFireParticle.startSize = 0;
                    PlayerStartPos = transform.position;
                    // Starts the shared timer used by both the fade and the drain in Update.
                    PowerUpStartTime = Time.time;
                    FeverParticle.SetActive(true);
                    // Setting this as well keeps the ball immune after fever until BlinkPlayer
                    // clears it.
                    isPickupPowerUpActivated = true;
                    IsFireBallLerp = true;
                    ispowerup = true;
                    UIManager.Instance.OnPowerActiveEvent("fireball", "power_up_activated");
                }
            }
        }
        if (col.gameObject.tag == "LevelEnd" && !isGameOver)
        {
            if (GameManager.IsBonusLevel)
            {
                // The text index is the length of the current bonus level's name, and the saved
                // bonus level then advances by one.
                PoolManager.Instance.MakeTextVisible(GameManager.Instance.ALD[PlayerPrefs.GetInt("BonusLevel")].GetLevelName().Length);
                PlayerPrefs.SetInt("BonusLevel", PlayerPrefs.GetInt("BonusLevel") + 1);
            }
            GameEventTracking();
            if (!GameManager.IsBonusLevel)
            {
                FindObjectOfType<ProgressBar>().FillPrograssBar();
            }
            if (sheild.activeSelf)
            {
                sheild.GetComponent<Animator>().SetTrigger("enableshield");
            }
            // Stops the bounce scrubbing. LevelEnd sets isGameOver, which blocks input, jumps and
            // further collisions.
            isBouncing = false;
            BounceAnimator.Play("playerContact");
            LevelEnd();
            ispowerup = false;
        }
        previousGameObject = col.gameObject;
    }
    private void GameEventTracking()
    {
        int levelNumber = GameManager.Instance.GetLevelNumber();
        int score = UIManager.Instance.GetScore();
        Debug.Log("Level Complete : " + levelNumber + "  Score : " + score);
    }
    /// <summary>
    /// Clears the fire effects and spawns the end particle, which also hides this object's mesh;
    /// the level panel loads after 0.55 s.
    /// </summary>
    private void LevelEnd()
    {
        isGameOver = true;
        eFireParticle.rateOverDistance = 0;
        eFireParticle.rateOverTime = 0;
        mFireParticle.startSize = 0;
        mFireAlpha.color = new Color(1, 1, 0, 0f);
        AudioManager.Instance.PlayAudio(AudioName.LevelComplete);
        particleBlast(levelendParticle);
        StartCoroutine("levelEnd");
    }

    /// <summary>
    /// Staying on the ground counts as a hold. After 0.08 s the bounce stops. After 0.15 s the
    /// streak resets the meter, tapcount, the countdown and the fire effects, unless fever mode is
    /// on.
    /// </summary>
    private void OnCollisionStay(Collision obj)
    {
        if (ispowerup)
        {
            return;
        }
        if (obj.gameObject.tag == "Ground" || obj.gameObject.tag == "MovingTile" || obj.gameObject.tag == "AlignTile")
        {
            if (isGrounded)
            {
                holdinterval += Time.deltaTime;
                if (isBouncing && holdinterval > 0.08f)
                {
                    BounceAnimator.Play("playerContact");
                    isBouncing = false;
                }
                if (holdinterval > 0.15f)
                {

                    FeverMeter.fillAmount = 0;
                    startJumpbool = false;
                    moveInterval = 4f;
                    tapcount = 0;
                    holdinterval = 0;
                    eFireParticle.rateOverDistance = 0;
                    eFireParticle.rateOverTime = 0;
                    mFireParticle.startSize = 0;
                    // Keeps the 0.7 alpha set by the double-jump pickups while that power-up
                    // lasts.
                    if (!IsDoubleJump)
                    {
                        mFireAlpha.color = new Color(1, 1, 0, 0f);
                    }
                }
            }
        }
    }
    private void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Enemy" && !isGameOver)
        {
            mFireAlpha.color = new Color(1, 1, 0, 0);
            // In fever the enemy is removed and play goes on, though particleBlast still hides
            // this object's MeshRenderer.
            if (ispowerup)
            {
                AudioManager.Instance.PlayAudio(AudioName.GameOver);
                particleBlast(BlastParticle);
                collision.gameObject.SetActive(false);
                return;
            }
            // A pickup power-up makes the ball pass through, and the enemy stays active.
            if (isPickupPowerUpActivated)
            {
                return;
            }
            // Death: the ball is hidden, the input button removed and an exploding sphere spawned
            // that uses the rolling mesh's material.
            BounceObj.SetActive(false);
            collision.gameObject.SetActive(false);
            isGameOver = true;
            startJumpbool = false;
            particleBlast(BlastParticle);
            ShakeCameraandRestart();
            touchButton.SetActive(false);
            RollingMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Instantiate(SphereBlast, transform.position, Quaternion.identity).GetComponent<AddExplosion>().ApplyMaterial(RollingMesh.gameObject.GetComponent<MeshRenderer>().material);
            
            // Calls FreezeEnemies(false) on whichever movement component the hit enemy carries.
            if (collision.gameObject.GetComponent<SquareMovement>() != null)
            {
                collision.gameObject.GetComponent<SquareMovement>().FreezeEnemies(false);
            }
            if (collision.gameObject.GetComponent<CircularMovement>() != null)
            {
                collision.gameObject.GetComponent<CircularMovement>().FreezeEnemies(false);
            }
            if (collision.gameObject.GetComponent<pingpongMovement>() != null)
            {
                collision.gameObject.GetComponent<pingpongMovement>().FreezeEnemies(false);
            }
            AudioManager.Instance.PlayAudio(AudioName.GameOver);
            GameManager.Instance.GetLevelNumber();
            UIManager.Instance.GetScore();
            // Decides after a one-second wait between the save-me flow and the reset panel.
            StartCoroutine(GameOverScreen()); 
        }
        else if (collision.tag == "shield" && !isGameOver)
        {
            isPickupPowerUpActivated = true;
            collision.gameObject.SetActive(false);
            FindObjectOfType<PowerUpManager>().ActivatePowerUpMeter("shield");
            EnableSheild(true);
            AudioManager.Instance.PlayAudio(AudioName.CollectPowerUp);
            UIManager.Instance.OnPowerActiveEvent("Shield", "power_up_activated");
        }
        else if (collision.tag == "doublejump" && !isGameOver)
        {
            isPickupPowerUpActivated = true;
            // The 0.7 alpha marks double jump, and SetMaxSpeed(2) doubles forward speed.
            mFireAlpha.color = new Color(1, 1, 0, 0.7f);
            IsDoubleJump = true;
            collision.gameObject.SetActive(false);
            FindObjectOfType<PowerUpManager>().ActivatePowerUpMeter("doublejump");
            SetMaxSpeed(2f);
            AudioManager.Instance.PlayAudio(AudioName.CollectPowerUp);
        }
        else if (collision.tag == "coins" && !isGameOver)
        {
            plusfiveAnim.GetComponent<Animator>().SetTrigger("5plusanim");
            collision.gameObject.SetActive(false);
            AudioManager.Instance.PlayAudio(AudioName.Bonus);
            UIManager.Instance.UpdateCoins(1);
        }
        else if (collision.tag == "freeze" && !isGameOver)
        {
            isPickupPowerUpActivated = true;
            IsFreezeEnemy = true;
            collision.gameObject.SetActive(false);
            // Acts on the tile last landed on, so it needs CurrentGround to be set.
            CurrentGround.GetComponent<Tile>().FreezeEnemies(false);
            FindObjectOfType<PowerUpManager>().ActivatePowerUpMeter("freeze", CurrentGround);
            AudioManager.Instance.PlayAudio(AudioName.CollectPowerUp);
            UIManager.Instance.OnPowerActiveEvent("freeze_enemies", "power_up_activated");
        }
        else if (collision.tag == "doublethecoin" && !isGameOver)
        {
            collision.gameObject.SetActive(false);
            FindObjectOfType<PowerUpManager>().ActivatePowerUpMeter("doublethecoin");
            coin2X = 2;
            AudioManager.Instance.PlayAudio(AudioName.CollectPowerUp);
            UIManager.Instance.OnPowerActiveEvent("2x_score", "power_up_activated");
        }
        else if (collision.tag == "shieldwithDoublejump" && !isGameOver)
        {
            isPickupPowerUpActivated = true;
            mFireAlpha.color = new Color(1, 1, 0, 0.7f);
            IsDoubleJump = true;
            collision.gameObject.SetActive(false);
            FindObjectOfType<PowerUpManager>().ActivatePowerUpMeter("shieldwithDoublejump");
            SetMaxSpeed(2f);
            EnableSheild(true);
            AudioManager.Instance.PlayAudio(AudioName.CollectPowerUp);
            UIManager.Instance.OnPowerActiveEvent("shield_double_jump", "power_up_activated");
        }
        else if (collision.tag == "coinpowerup" && !isGameOver)
        {
            // Looks the particle object up by name on every pickup.
            GameObject.Find("UICoinCollectParticle").GetComponent<ParticleSystem>().Play();
            plusfiveAnim.GetComponent<Animator>().SetTrigger("5plusanim");
            collision.gameObject.SetActive(false);
            AudioManager.Instance.PlayAudio(AudioName.Bonus);
            UIManager.Instance.OnPowerActiveEvent("coins", "bunch_collected");
            UIManager.Instance.UpdateCoins(25);
        }
    }

    /// <summary>
    /// Multiplies the current speed: 10 becomes 20 with a factor of 2, and a factor of 0.5 would
    /// bring 20 back to 10. Any factor other than 2 also clears the double-jump marker and its
    /// alpha.
    /// </summary>
    public void SetMaxSpeed(float value)
    {
        maxSpeed *= value;
        if (value != 2f)
        {
            mFireAlpha.color = new Color(1, 1, 0, 0);
            IsDoubleJump = false;
        }
    }

    public void SavemeYes()
    {
        SaveMePopUp.SetActive(false);
    }

    /// <summary>
    /// Writes 0 to the saved counter and shows the reset panel.
    /// </summary>
    public void SavemeNo()
    {
        PlayerPrefs.SetInt("AdsCounter2", 0);
        SaveMePopUp.SetActive(false);
        UIManager.Instance.UpdateResetPannel();
    }

    /// <summary>
    /// Revives the ball: clears game over, restores its meshes and input, and marks it grounded.
    /// isPickupPowerUpActivated gives immunity until BlinkPlayer ends about 2 s later.
    /// </summary>
    public void rewardSaveme()
    {
        isGrounded = true;
        startJumpbool = true;
        jumpbool = false;
        holdinterval = 0;
        isGameOver = false;
        RollingMesh.gameObject.GetComponent<MeshRenderer>().enabled = true;
        BounceObj.SetActive(true);
        touchButton.SetActive(true);
        TapToStart = true;
        isBouncing = false;
        isPickupPowerUpActivated = true;
        StartCoroutine(BlinkPlayer());
    }

    /// <summary>
    /// When online, the in-memory counter alternates between deaths. At 0 it becomes 1, and
    /// SavemeNo then writes 0 to PlayerPrefs; at 1 it goes back to 0. Every branch ends by showing
    /// the reset panel.
    /// </summary>
    IEnumerator GameOverScreen()
    {
        yield return new WaitForSeconds(1f);
        startJumpbool = false;
        isGameOver = true;

        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            if (AdsCounter2 == 0)
            {

                AdsCounter2++;
                PlayerPrefs.SetInt("AdsCounter2", AdsCounter2);
                
                SavemeNo();
            }
            else
            {
                AdsCounter2 = 0;
                PlayerPrefs.SetInt("AdsCounter2", AdsCounter2);
                UIManager.Instance.UpdateResetPannel();
                Debug.Log("gameover      " + AdsCounter2);
            }
        }
        else
        {
            UIManager.Instance.UpdateResetPannel();
        }
    }

    private void ShakeCameraandRestart()
    {
        FindObjectOfType<WHCameraRandomShaker>().doRandomShake();
    }
    /// <summary>
    /// Spawns the prefab at the ball with the prefab's own rotation, stops the tail trail and hides
    /// this object's MeshRenderer.
    /// </summary>
    private void particleBlast(GameObject thisparticle)
    {
        Instantiate(thisparticle, transform.position, thisparticle.transform.rotation);
        tailtParticle.GetComponent<ParticleSystem>().Stop();
        gameObject.GetComponent<MeshRenderer>().enabled = false;
    }

    /// <summary>
    /// Public so a UI button can call it; it only sets the request that FixedUpdate consumes on the
    /// next grounded step.
    /// </summary>
    public void TouchInputFromButton()
    {
        if (!TapToStart)
            return;
        jumpbool = true;
        objectmoving = true;
        ringParticle.GetComponent<ParticleSystem>().Stop();
        isBouncing = true;
    }

    IEnumerator levelEnd()
    {
        yield return new WaitForSeconds(0.55f);
        UIManager.Instance.LevelPanelLoad();
    }
    public GameObject CurrentTile()
    {
        return CurrentGround;
    }
    public void EnableSheild(bool value)
    {
        sheild.SetActive(value);
    }
    public void EnableTaptoStart()
    {
        TapToStart = true;
        // Resets the rotation built up by the idle spin.
        RollingMesh.rotation = Quaternion.identity;
    }
    /// <summary>
    /// Ten hide-and-show cycles of 0.2 s each, about 2 s, after which isPickupPowerUpActivated is
    /// cleared whatever set it.
    /// </summary>
    public IEnumerator BlinkPlayer()
    {
        for (int i = 0; i < 10; i++)
        {
            BounceObj.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            yield return new WaitForSeconds(0.1f);
            BounceObj.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
            yield return new WaitForSeconds(0.1f);
        }
        isPickupPowerUpActivated = false;
    }
    /// <summary>
    /// Counts games played in PlayerPrefs. The meter is hidden below level 2, matching the fever
    /// check in OnCollisionEnter.
    /// </summary>
    public void EnableFeverMeter()
    {
        int gamesCount = PlayerPrefs.GetInt("GamesCount");
        gamesCount++;
        PlayerPrefs.SetInt("GamesCount", gamesCount);
        UIManager.Instance.OnPlayRestartClick();
        if (GameManager.Instance.GetLevelNumber() < 2)
        {
            FeverMeter.gameObject.SetActive(false);
            return;
        }
        FeverMeter.gameObject.SetActive(true);
    }
    
    public void ResetClaimedPlayer()
    {
        BounceObj.transform.GetChild(0).GetComponent<MeshRenderer>().material = GameManager.Instance.SetplayerMaterial();
        BounceObj.transform.GetChild(0).GetComponent<MeshFilter>().mesh = GameManager.Instance.SetPlayerMesh();
    }


}
