// Replacement for the 2D platformer character of Unity's Standard Assets, written from its callers:
// PlayerBehaviour calls Move(move, crouch, jump) each fixed step and IsGrounded() in Update.
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        const float k_GroundedRadius = .2f;

        public float maxSpeed = 10f;
        public float jumpSpeed = 7f;
        public LayerMask whatIsGround;

        Transform m_GroundCheck;
        Rigidbody2D m_Rigidbody2D;
        bool m_Grounded;
        bool m_FacingRight = true;

        void Awake()
        {
            m_GroundCheck = transform.Find("GroundCheck");
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }

        /// <summary>Grounded when the circle at GroundCheck touches ground other than this object.</summary>
        void FixedUpdate()
        {
            m_Grounded = false;
            foreach (Collider2D c in Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, whatIsGround))
                if (c.gameObject != gameObject) m_Grounded = true;
        }

        public bool IsGrounded() => m_Grounded;

        /// <summary>Sets the horizontal speed, turns toward the movement, and jumps from the ground. Crouching is not modelled.</summary>
        public void Move(float move, bool crouch, bool jump)
        {
            m_Rigidbody2D.velocity = new Vector2(move * maxSpeed, m_Rigidbody2D.velocity.y);
            if (move > 0 && !m_FacingRight || move < 0 && m_FacingRight)
            {
                m_FacingRight = !m_FacingRight;
                Vector3 scale = transform.localScale;
                scale.x *= -1;
                transform.localScale = scale;
            }
            if (m_Grounded && jump)
            {
                m_Grounded = false;
                m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, jumpSpeed);
            }
        }
    }
}
