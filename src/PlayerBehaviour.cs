/*
 * Drives the player hero: it reads horizontal, jump and three attack keys, passes movement to the
 * PlatformerCharacter2D controller, and runs a draining attention meter. Update advances the
 * current attack through its prepare, action and cooldown phases and takes input, while
 * FixedUpdate turns the stored input into movement, so m_Jump and m_LastSpeed carry values between
 * the two. Enemy hit effects entering the trigger cost attention and spectator points, scaled by
 * the attack multiplier. The level is lost when attention reaches zero and won when no
 * Spectator-tagged objects remain, after which OnGUI freezes time and shows a full-screen button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(PlatformerCharacter2D))]
public class PlayerBehaviour : MonoBehaviour
{
    private PlatformerCharacter2D m_Character;
    private bool m_Jump;

    /// <summary>
    /// Drained over time and by hits, and capped at m_MaxAttention, which Start sets to
    /// StartingAttention.
    /// </summary>
    private float m_AttentionCounter;
    private float m_MaxAttention;
    private GameObject progressbar;

    public float AttackPrepareTime = 0.5f;
    public float AttackLenght = 0.5f;
    public float AttackCooldownTime = 0.5f;
    public float AttackColliderTime = 0.2f;
    public float StartingAttention = 50.0f;
    public float AttentionDecrease = 1.0f;
    public float HitFamePenalty = 2.0f;
    public float HitAttentionPenalty = 0.5f;
    public bool autoNextLevel;

    public AudioSource SmallAttackSound;
    public AudioSource MedAttackSound;
    public AudioSource BigAttackSound;
    public AudioSource FailSound;
    public AudioSource WinSound;
    public AudioSource HeroHurtSound;
    public AudioSource JumpSound;

    public Texture WinTexture;
    public Texture LooseTexture;

    ParticleSystem wound;

    float m_LastSpeed;

    /// <summary>
    /// Phase timers of the running attack; fameMultiplier keeps the value of the most recent attack
    /// after it ends, and is 1.0 before any.
    /// </summary>
    AttackData m_Attack;
    /// <summary>
    /// Remaining fixed steps during which movement toward an enemy on that side is slowed; contact
    /// sets it to 3.
    /// </summary>
    int m_BlockLeft;
    int m_BlockRight;

    bool m_Failed;

    bool m_Won;

    // Use this for initialization
    void Start()
    {
        // Needs at least six AudioSources on the object, in this order, and a seventh, if present,
        // becomes the jump sound; inspector values for these fields are replaced.
        AudioSource[] audios = GetComponents<AudioSource>();
        SmallAttackSound = audios[0];
        MedAttackSound = audios[1];
        BigAttackSound = audios[2];
        FailSound = audios[3];
        WinSound = audios[4];
        HeroHurtSound = audios[5];

        if (audios.Length > 6) JumpSound = audios[6];

        // Time scale is global and survives scene loads, so it is reset to 1 here.
        Time.timeScale = 1.0f;
        m_AttentionCounter = StartingAttention;
        m_MaxAttention = StartingAttention;
        // Needs scene objects named AttentionBar, with a child called Image, and Wound.
        GameObject bar = GameObject.Find("AttentionBar");
        progressbar = bar.transform.Find("Image").gameObject;

        wound = GameObject.Find("Wound").GetComponent<ParticleSystem>();

        m_Attack.active = false;
        m_Attack.rotated = false;
        m_Attack.fameMultiplier = 1.0f;
    }

    private void Awake()
    {
        m_Character = GetComponent<PlatformerCharacter2D>();
    }

    private void FixedUpdate()
    {
        if (m_Failed || m_Won)
            return;
        bool crouch = false;

        // Input is sampled only between attacks, so the direction held when an attack starts stays
        // fixed for its whole length.
        if (!m_Attack.active)
        {
            m_LastSpeed = CrossPlatformInputManager.GetAxis("Horizontal");
        }

        float walkingSpeed = m_LastSpeed;
        // Touching an enemy cuts speed toward it to a sixth for three fixed steps; an input of 1.0
        // to the right gives about 0.167 while m_BlockRight counts 3, 2, 1.
        if (walkingSpeed > 0 && m_BlockRight > 0)
        {
            walkingSpeed /= 6.0f;
            m_BlockRight--;
        }
        if (walkingSpeed < 0 && m_BlockLeft > 0)
        {
            walkingSpeed /= 6.0f;
            m_BlockLeft--;
        }

        // During an attack, speed follows the remaining action time and replaces any block: with
        // AttackLenght 0.5 and 0.25 left it is half of m_LastSpeed. During preparation it is the
        // full stored value, and in cooldown, where actionTime is 0, the hero stands still.
        if (m_Attack.active)
        {
            walkingSpeed = m_LastSpeed * Mathf.Abs(m_Attack.actionTime / AttackLenght);
        }
        // Pass all parameters to the character 2D controller script
        m_Character.Move(walkingSpeed, crouch, m_Jump);
        // Reset the Jump variable
        m_Jump = false;
    }

    private void Update()
    {
        // Update still runs while the pause menu holds timeScale at 0; no input is taken then.
        if (m_Failed || m_Won || Time.timeScale == 0.0f)
            return;

       
        // The attack advances before the grounded check below, so a running attack keeps its
        // timing in the air; only starting a new one needs ground.
        AttackUpdate();

        // A press stays set until FixedUpdate passes it on and clears m_Jump, so a press between
        // physics steps is not lost.
        if (!m_Jump)
        {
            m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
            if (m_Jump && JumpSound) JumpSound.Play();
        }

        // With StartingAttention 50 and AttentionDecrease 1, a player who gains nothing loses
        // after 50 seconds.
        m_AttentionCounter -= Time.deltaTime * AttentionDecrease;

        if (progressbar)
        {
            progressbar.GetComponent<Image>().fillAmount = m_AttentionCounter / m_MaxAttention;
        }

        // Loose and Win can both fire in the same frame; either flag stops all input from the next
        // Update on.
        if (m_AttentionCounter <= 0)
        {
            Loose();
        }

        GameObject[] spectators = GameObject.FindGameObjectsWithTag("Spectator");
        if (spectators.Length == 0)
        {
            Win();
        }

        if (!m_Character.IsGrounded()) { return; }

        // At most one attack key is handled per frame, in the order Z, X, C, and none while an
        // attack is active.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            if (m_Attack.active) return;
            SmallAttack();
        }
        else if (Input.GetKeyDown(KeyCode.X))
        {
            if (m_Attack.active) return;
            MidAttack();
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            if (m_Attack.active) return;
            BigAttack();
        }
    }

    private void OnTriggerEnter2D(Collider2D Col)
    {
        if (Col.gameObject.tag == "EnemyHit")
        {
            HeroHurtSound.Play();
            Destroy(Col.gameObject);
            // One penalty is taken for the hit and one more for each watching spectator: with
            // penalty 0.5, multiplier 1.0 and two watchers, attention falls by 1.5.
            m_AttentionCounter -= HitAttentionPenalty * m_Attack.fameMultiplier;
            GameObject[] spectators = GameObject.FindGameObjectsWithTag("Spectator");
            foreach (GameObject spectator in spectators)
            {
                Spectator_Basic spec = spectator.GetComponent<Spectator_Basic>();
                if (spec && spec.GetIsWatching())
                {
                    spec.AddPoints(-HitFamePenalty * m_Attack.fameMultiplier);
                    m_AttentionCounter -= HitAttentionPenalty * m_Attack.fameMultiplier;
                }
            }

            wound.Play();

        }


        if (Col.gameObject.tag == "Enemy")
        {

            // An enemy at exactly the same x sets neither block.
            if (Col.gameObject.transform.position.x < gameObject.transform.position.x)
            {
                m_BlockLeft = 3;
            }
            if (Col.gameObject.transform.position.x > gameObject.transform.position.x)
            {
                m_BlockRight = 3;
            }

        }
    }

    /// <summary>
    /// This runs every GUI pass while a flag is set, so the time scale is held at 0 until the
    /// button sets it back to 1 just before loading.
    /// </summary>
    private void OnGUI()
    {
        if (m_Failed)
        {
            GUI.Box(new Rect(new Vector2(Screen.width * 0.0f, Screen.height * 0.0f), new Vector2(Screen.width * 1.0f, Screen.height * 1.0f)), string.Empty);
            Time.timeScale = 0.0f;
            if (GUI.Button(new Rect(Screen.width / 2 - 362, Screen.height / 2 - 227, 725, 455), LooseTexture))
            {
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }


        if (m_Won)
        {
            // With autoNextLevel the next scene by build index loads at once and the win button is
            // never used.
            if (autoNextLevel)
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            GUI.Box(new Rect(new Vector2(Screen.width * 0.0f, Screen.height * 0.0f), new Vector2(Screen.width * 1.0f, Screen.height * 1.0f)), string.Empty);
            Time.timeScale = 0.0f;
            if (GUI.Button(new Rect(Screen.width / 2 - 362, Screen.height / 2 - 227, 725, 455), WinTexture))
            {
                Time.timeScale = 1.0f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
            }
        }
    }

    /// <summary>
    /// Returns 0 outside an attack, so kills then earn no fame in PlayerKillZone.
    /// </summary>
    public float FameMultiplier()
    {
        if (m_Attack.active)
        {
            return m_Attack.fameMultiplier;
        }
        return 0;
    }

    /// <summary>
    /// The three attacks differ only in phase lengths and multiplier: small has no prepare or
    /// cooldown (1.0), medium adds a cooldown (1.75), and big adds a prepare phase and 1.5 times
    /// the cooldown (3.0).
    /// </summary>
    void SmallAttack()
    {
        m_Attack.prepareTime = 0.0f;
        m_Attack.actionTime = AttackLenght;
        m_Attack.cooldownTime = 0.0f;
        m_Attack.killTime = AttackColliderTime;
        m_Attack.fameMultiplier = 1.0f;
        SmallAttackSound.Play();
        AttackStart();
    }

    void MidAttack()
    {
        m_Attack.prepareTime = 0.0f;
        m_Attack.actionTime = AttackLenght;
        m_Attack.cooldownTime = AttackCooldownTime;
        m_Attack.killTime = AttackColliderTime;
        m_Attack.fameMultiplier = 1.75f;
        MedAttackSound.Play();
        AttackStart();
    }

    void BigAttack()
    {
        m_Attack.prepareTime = AttackPrepareTime;
        m_Attack.actionTime = AttackLenght;
        m_Attack.cooldownTime = AttackCooldownTime * 1.5f;
        m_Attack.killTime = AttackColliderTime;
        m_Attack.fameMultiplier = 3.0f;
        BigAttackSound.Play();
        AttackStart();
    }

    void AttackStart()
    {
        m_Attack.active = true;
        // A preparation phase also clears the stored speed, so the hero stands still until the
        // action phase.
        if (m_Attack.prepareTime != 0.0f)
        {
            m_LastSpeed = 0.0f;
        }
        {
            Animator anim = GetComponent<Animator>();
            if (anim)
            {
                anim.SetBool("AttackStart", true);
                anim.SetBool("AttackPreparationFinished", false);
                anim.SetBool("AttackActionFinished", false);
                anim.SetBool("AttackCooldownFinished", false);

                // Phases of zero length are marked finished at the start so the Animator can skip
                // them.
                if (m_Attack.prepareTime <= 0.0f) anim.SetBool("AttackPreparationFinished", true);
                if (m_Attack.cooldownTime <= 0.0f) anim.SetBool("AttackCooldownFinished", true);
            }
        }
    }

    void AttackUpdate()
    {
        if (!m_Attack.active) return;

        Animator anim = GetComponent<Animator>();

        // The phases run in order prepare, action, cooldown; each counts down by deltaTime, and
        // the next starts on the frame after the previous reaches zero or below.
        if (m_Attack.prepareTime > 0.0f)
        {
            m_Attack.prepareTime -= Time.deltaTime;

            Transform fist = transform.Find("Fist");
            // Needs a child named Fist; it is stretched while preparing and set back to 2, 2, 2
            // when it is turned back after the hit window.
            fist.localScale = new Vector3(2.0f, 5.0f, 2.0f);
        }
        else if (m_Attack.actionTime > 0.0f)
        {
            m_Attack.actionTime -= Time.deltaTime;
            m_Attack.killTime -= Time.deltaTime;
            if (m_Attack.actionTime < 0.0f) m_Attack.actionTime = 0.0f;

            Transform fist = transform.Find("Fist");
            // The fist turns 90 degrees with its collider on while killTime is positive; with the
            // defaults, 0.2 of a 0.5 action, it can hit only for the first 0.2 seconds.
            if (!m_Attack.rotated && m_Attack.killTime > 0.0f)
            {
                BoxCollider2D col = fist.gameObject.GetComponent<BoxCollider2D>();
                col.enabled = true;

                fist.Rotate(new Vector3(0.0f, 0.0f, 90.0f));
                m_Attack.rotated = true;
            }

            if (m_Attack.rotated && m_Attack.killTime <= 0.0f)
            {
                BoxCollider2D col = fist.gameObject.GetComponent<BoxCollider2D>();
                col.enabled = false;

                fist.Rotate(new Vector3(0.0f, 0.0f, -90.0f));
                fist.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                m_Attack.rotated = false;
            }
        }
        else
        {
            // If the action ended while the fist was still turned, because killTime outlasted
            // actionTime, it is turned back here.
            Transform fist = transform.Find("Fist");
            if (m_Attack.rotated)
            {
                BoxCollider2D col = fist.gameObject.GetComponent<BoxCollider2D>();
                col.enabled = false;

                fist.Rotate(new Vector3(0.0f, 0.0f, -90.0f));
                fist.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                m_Attack.rotated = false;
            }
            // A cooldown of 0, as in the small attack, ends the attack on the first frame after
            // the action phase.
            if (m_Attack.cooldownTime > 0.0f)
            {
                m_Attack.cooldownTime -= Time.deltaTime;
            }
            else
            {
                AttackEnd();
            }
        }

        if (anim)
        {
            if (m_Attack.actionTime <= 0.0f) anim.SetBool("AttackActionFinished", true);
            if (m_Attack.prepareTime <= 0.0f) anim.SetBool("AttackPreparationFinished", true);
            if (m_Attack.cooldownTime <= 0.0f) anim.SetBool("AttackCooldownFinished", true);
        }
    }

    void AttackEnd()
    {
        Animator anim = GetComponent<Animator>();
        if (anim)
        {
            anim.SetBool("AttackStart", false);
        }
        m_Attack.active = false;
    }

    /// <summary>
    /// Clamped to the starting value, so attention can never rise above its initial level.
    /// </summary>
    public void IncreaseAttention(float amount)
    {
        m_AttentionCounter += amount;
        if (m_AttentionCounter > m_MaxAttention)
        {
            m_AttentionCounter = m_MaxAttention;
        }
    }

    public void Win()
    {
        m_Won = true;
        WinSound.Play();
    }
    public void Loose()
    {
        m_Failed = true;
        FailSound.Play();
    }
}
