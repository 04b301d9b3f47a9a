/*
 * Turns keyboard, touch and on-screen button input into a movement vector for
 * PlayerCharacterControl on every physics step, and starts rage and fire breath. Steering is one
 * sideways value built from the horizontal axis, a horizontal swipe and the left and right
 * buttons. Forward motion along the camera's flattened forward is constant. Timers on
 * PlayerColliderScript gate both abilities: an active fire breath blocks steering and a new
 * breath, and positive rage time is passed to Move.
 */
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine;

[RequireComponent(typeof(PlayerCharacterControl))]
[RequireComponent(typeof(PlayerColliderScript))]
public class PlayerUserControl : MonoBehaviour
{
    private PlayerCharacterControl m_Character;
    private PlayerColliderScript m_ColliderScript;
    private Transform m_Cam;
    private Vector3 m_CamForward;
    private Vector3 m_Move;
    [HideInInspector]
    public bool leftButtonPressed;
    [HideInInspector]
    public bool rightButtonPressed;
    private Vector3 groundDirection;
    private bool rageKeyDown;

    private float touchDelta;
    private Animator m_Animator;

    void Start()
    {
        m_Cam = gameObject.GetComponentInChildren<Camera>().transform;
        m_Character = GetComponent<PlayerCharacterControl>();
        m_ColliderScript = GetComponent<PlayerColliderScript>();
        m_Animator = GetComponent<Animator>();
        groundDirection = new Vector3(1, 0, 1);
        // Minimum horizontal swipe per step for touch steering: 0.25% of the screen width, e.g.
        // 4.8 pixels on a screen 1920 wide.
        touchDelta = Screen.currentResolution.width * 0.0025f;
    }

    private void FixedUpdate()
    {
        if (PritaLor.GameManager.gm.pauseMode)
        {
            return;
        }
        float h = CrossPlatformInputManager.GetAxis("Horizontal");
        bool rageKey = Input.GetKey(KeyCode.R);

        // Called on every step while E is held; the firebreathTime guard in
        // OnFireBreathButtonClick keeps it from restarting a running breath.
        if (Input.GetKey(KeyCode.E))
        {
            OnFireBreathButtonClick();
        }

        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Moved)
            {

                // A swipe at least touchDelta wide replaces the steering value with a tenth of its
                // horizontal delta (30 pixels gives h = 3). It also releases both on-screen
                // buttons, so they add nothing to it.
                if (Mathf.Abs(touch.deltaPosition.x) >= touchDelta)
                {

                    leftButtonPressed = false;
                    rightButtonPressed = false;
                    h = touch.deltaPosition.x * 0.1f;
                }

            }
        }
        if (leftButtonPressed)
        {
            h--;
        }
        if (rightButtonPressed)
        {
            h++;
        }
        if (m_ColliderScript.firebreathTime > 0)
        {
            h = 0;
        }
        if (rageKey)
        {
            // Edge detection: GoRage fires once per press of R, not on every step the key is held.
            if (!rageKeyDown)
            {
                rageKeyDown = true;
                m_ColliderScript.GoRage();
            }
        }
        else if (rageKeyDown)
        {
            rageKeyDown = false;
        }
        if (m_Cam != null)
        {
            // Scaling by (1, 0, 1) drops the camera's vertical tilt before normalizing, so looking
            // up or down does not change speed. Without a camera, the previous step's m_Move is
            // reused.
            m_CamForward = Vector3.Scale(m_Cam.forward, groundDirection).normalized;
            m_Move = 1 * m_CamForward + h * m_Cam.right;
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            m_Move *= 0.5f;
        }
        m_Character.Move(m_Move, m_ColliderScript.rageTime > 0);
    }

    public void OnLeftButtonDown()
    {
        leftButtonPressed = true;
    }

    public void OnLeftButtonUp()
    {
        leftButtonPressed = false;
    }

    public void OnRightButtonDown()
    {
        rightButtonPressed = true;
    }

    public void OnRightButtonUp()
    {
        rightButtonPressed = false;
    }

    public void OnRageButtonClick()
    {
        m_ColliderScript.GoRage();
    }

    public void OnFireBreathButtonClick()
    {
        // Checks run in order. With no charges left, the watch-ad window opens. Otherwise a
        // running breath or active rage makes the press do nothing. The speed, parameter and
        // animation set below are reset by PlayerCombat when the FireBreath state exits.
        if (PersistentDataManager.Instance.firebreathCount <= 0)
        {
            m_ColliderScript.uiController.windowWatchAD.Show();
            return;
        }
        if (m_ColliderScript.firebreathTime > 0)
        {
            return;
        }
        if (m_ColliderScript.rageTime > 0)
        {
            return;
        }
        m_Character.m_Speed = 0;
        m_Animator.SetFloat("FireBreathTime", 3f);
        m_Animator.Play("FireBreath");
        m_ColliderScript.FireBreath();
    }
}
