using UnityEngine;
using UnityStandardAssets._2D;


/// <summary>
/// Walks toward Target along x only, stops within hitDistance and then spawns a hit effect every
/// timeToHit seconds until the target leaves range.
/// </summary>
public class BasicEnemyBehaviour : MonoBehaviour {

    const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
    

    public GameObject Target;
    public EnemiHitEffectScript hitEffect;
    public AudioSource PunchSound;
    public AudioSource DieSound;
    public AudioClip DieClip;

    public float speed = 4.0f;
    [SerializeField] LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character
    Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
    bool m_Grounded;            // Whether or not the player is grounded.
    bool m_Dead;                // only relevant for the death animation
    Animator m_Anim;            // Reference to the player's animator component.
    Rigidbody2D m_Rigidbody2D;
    bool m_FacingRight = true;
    bool isFighting = false;
    public float timeToHit = 0.4f;
    public float hitDistance = 2.0f;
    float timeSinceHit;
    /// <summary>
    /// Number of physics steps the enemy walks away from the target. Starting at 10 makes a fresh
    /// spawn back off first; OnTriggerEnter2D sets it back to 10.
    /// </summary>
    private int m_Stepback = 10;

    EnemySpawner spawnPoint;
    Renderer renderer;


    // Use this for initialization
    void Start()
    {
        // Sources are taken by component order: the first is the punch, the second the death
        // sound. Inspector values are replaced only when that source exists.
        AudioSource[] sources = GetComponents<AudioSource>();
        if (sources.Length > 0) PunchSound = sources[0];
        if (sources.Length > 1) DieSound = sources[1];
        renderer = GetComponent<SpriteRenderer>();
        // Setting up references.
        m_GroundCheck = transform.Find("GroundCheck");
        m_Anim = GetComponent<Animator>();
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        // With the default 0.4 this starts at -0.1, so the first punch lands about 0.5 s after the
        // fight begins.
        timeSinceHit = timeToHit - 0.5f;

    }


    void FixedUpdate()
    {
        // A hidden sprite freezes all of this logic, grounding included.
        if (renderer && !renderer.enabled) return;
        if (m_Dead)
            return;
        m_Grounded = false;
        float walkingSpeed = 0.0f;
        // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
        // This can be done using layers instead but Sample Assets will not overwrite your project settings.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject != gameObject)
                m_Grounded = true;
        }

        if (!isFighting)
        {
            m_Anim.SetBool("Fight", false);

            // When both x values are equal, walkingSpeed stays 0.
            if (transform.position.x < Target.transform.position.x)
            {
                walkingSpeed = speed;
            }
            else if (transform.position.x > Target.transform.position.x)
            {
                walkingSpeed = speed * -1.0f;
            }

            // Backing off reverses the direction for one step per call; 10 steps last 0.2 s at
            // Unity's default 0.02 s fixed step.
            if (m_Stepback > 0)
            {
                walkingSpeed = walkingSpeed * -1.0f;
                m_Stepback = m_Stepback - 1;
            }


            // A fight starts only by distance. While fighting, walkingSpeed stays 0, so the enemy
            // stands still between punches.
            if (Mathf.Abs(Target.transform.position.x - transform.position.x) < hitDistance)
            {
                isFighting = true;
            }
        }
        else
        {
            //Enemie stoppt
            m_Anim.SetBool("Fight", true);
            timeSinceHit += Time.fixedDeltaTime;
            if (timeSinceHit > timeToHit)
            {
                timeSinceHit = 0;
                EnemiHitEffectScript effect = Instantiate(hitEffect);
                float posX = transform.position.x;
                // The effect appears hitDistance ahead on the side the enemy faces.
                if (m_FacingRight)
                    posX += hitDistance;
                else
                    posX -= hitDistance;
                effect.transform.position = new Vector3(posX,
                                                        transform.position.y, 0);

                float distance = Target.transform.position.x - transform.position.x;

                if (PunchSound) PunchSound.Play();
                // Range is checked after the punch, so a punch always fires even when the target
                // has already moved away.
                if (Mathf.Abs(distance) > hitDistance)
                {
                    isFighting = false;
                }
                else
                {
                    // The enemy turns to face the target only while it stays in the fight.
                    if ((m_FacingRight && distance < 0) || (!m_FacingRight && distance > 0))
                        Flip();
                }
            }
        }


        // Velocity and facing change only on the ground; in the air the enemy keeps its current
        // velocity.
        if (m_Grounded)
        {
            // Move the character
            m_Rigidbody2D.velocity = new Vector2(walkingSpeed, m_Rigidbody2D.velocity.y);
            m_Anim.SetFloat("Speed", Mathf.Abs(walkingSpeed));
            if (!isFighting)
            {
                // If the input is moving the player right and the player is facing left...
                if (walkingSpeed > 0 && !m_FacingRight)
                {
                    // ... flip the player.
                    Flip();
                }
                // Otherwise if the input is moving the player left and the player is facing right...
                else if (walkingSpeed < 0 && m_FacingRight)
                {
                    // ... flip the player.
                    Flip();
                }
            }
        }
    }
    /// <summary>
    /// Frees the spawner slot, turns off circle colliders so no more triggers fire, launches the
    /// body up and away from the target, and destroys it after 3 s.
    /// </summary>
    public void Kill()
    {
        m_Dead = true;

        if (DieSound) DieSound.Play();

        if (spawnPoint)
        {
            spawnPoint.EnemyKilled(this);
        }
        m_Anim.SetBool("Dead", true);

        //Remove collision
        CircleCollider2D[] cols = GetComponents<CircleCollider2D>();
        foreach (CircleCollider2D col in cols)
        {
            col.enabled = false;
        }

        float direction = -5.0f;
        float angle = 30.0f;
        // Target to the left: the enemy flies right at +5 and tilts -30 degrees.
        if (Target.transform.position.x < transform.position.x)
        {
            direction = 5.0f;
            angle = -30;
        }
        m_Rigidbody2D.velocity = new Vector3(direction, 15.0f);
        transform.Rotate(Vector3.forward * angle);

        Destroy(gameObject, 3);
    }

    /// <summary>
    /// When another enemy touches this one on the side where the target is, this enemy backs off
    /// for 10 steps.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // Guards against triggers between this object's own colliders.
            if (other.gameObject == this.gameObject) return;
            if (other.transform.position.x < transform.position.x)
            {
                if (Target.transform.position.x < transform.position.x)
                {
                    m_Stepback = 10;
                }
            }
            else if (other.transform.position.x > transform.position.x)
            {
                if (Target.transform.position.x > transform.position.x)
                {
                    m_Stepback = 10;
                }
            }

        }
    }

    /// <summary>
    /// Negating x scale mirrors child objects too, GroundCheck included.
    /// </summary>
    void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        theScale.x *= -1.0f;
        transform.localScale = theScale;
    }


    /// <summary>
    /// EnemySpawner calls this right after Instantiate; without it, Kill has no spawner to notify.
    /// </summary>
    public void SetParentSpawnPoint(EnemySpawner point)
    {
        spawnPoint = point;
    }



}
