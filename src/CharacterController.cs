/*
 * Moves a ragdoll character by pushing its head rigidbody, steered by the on-screen joystick and
 * Space for a player, or toward CharacterWeapons.target for an AI. Each physics step advances
 * jumpDelay, pushDelay and retargetDelay, which gate jumping, gate the Push overloads and
 * periodically drop the AI's target.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour
{
    private CharacterParts  charParts;
    private CharacterParams charParams;
    private CharacterWeapons characterWeapons;

    private Stick androidJoystick;

    public bool isAI = false;
    public bool allowJump = true;
    public float jumpHeight = 100;

    private float jumpDelay;
    private float retargetDelay;
    private bool jumpPressed;
    [HideInInspector]
    public float pushDelay;

    public bool inMove;

    private Vector2 lastVel = Vector2.zero;

    private void Awake()
    {
        charParts = GetComponent<CharacterParts>();
        charParams = GetComponent<CharacterParams>();
        androidJoystick = GameController.instance.androidJoystick;
        characterWeapons = GetComponent<CharacterWeapons>();
    }
    /// <summary>
    /// Space is down for one rendered frame only, which may run no physics step, so the press is
    /// kept here for the next FixedUpdate.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            jumpPressed = true;
        }
    }
    public void FixedUpdate()
    {
        lastVel = charParts.head.velocity;

        if (isAI)
        {
            // AI timers run at half speed, so the AI's three-second jump interval takes six
            // seconds of game time.
            jumpDelay += Time.fixedDeltaTime / 2f;
        }
        else
        {
            jumpDelay += Time.fixedDeltaTime;
        }
        // Growth stops at 2, the threshold Push checks; a player reaches it in two seconds, an AI
        // in four.
        if (pushDelay < 2)
        {
            if (isAI)
            {
                pushDelay += Time.fixedDeltaTime / 2f;
            }
            else
            {
                pushDelay += Time.fixedDeltaTime;
            }
        }
        // This grows even while there is no target, so a target acquired after a long idle spell
        // is cleared on the first step that sees it.
        retargetDelay += Time.fixedDeltaTime;

        if (isAI)
        {
            Transform target = characterWeapons.target;

            if (target != null)
            {
                if (jumpDelay > 3)
                {
                    Jump();
                    jumpDelay = 0;
                }
                if (retargetDelay > 10)
                {
                    characterWeapons.target = null;
                    retargetDelay = 0;
                }
                // A unit vector from the head toward the target; it is zero only when both
                // positions coincide, the one case that leaves inMove false.
                Vector3 diff = -(charParts.head.transform.position - target.transform.position).normalized;

                if (diff.magnitude > 0)
                {
                    inMove = true;
                }
                else
                {
                    inMove = false;
                }

                diff = diff * charParams.movementSpeed;
                // With the default movementSpeed of 100, diff.y above 2 means the direction's y
                // part exceeds 0.02, so a target even slightly above triggers a jump.
                if (allowJump && diff.y > 2 && jumpDelay > 0.4f)
                {
                    Jump();
                }
                diff.y = 0;

                charParts.head.AddForce(diff / 2);
            }
        }
        else
        {

            Vector3 movement = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            movement = movement.normalized;
            movement = androidJoystick.delta;

            if (movement.magnitude > 0)
            {
                inMove = true;
            }
            else
            {
                inMove = false;
            }

            movement = movement * charParams.movementSpeed;

            if (allowJump && jumpPressed && jumpDelay > 0.4f)
            {
                Jump();
            }
            // The buffered press is cleared each step whether or not a jump happened, so a press
            // made while jumping is blocked is dropped.
            jumpPressed = false;
            movement.y = 0;
            charParts.head.AddForce(movement);
        }
    }

    public void Jump(bool shake = true)
    {
        if (shake)
        {
            GameCamera.instance.Shake(10);
        }
        charParts.head.AddForce(Vector3.up * jumpHeight);
        // Further jumps through the player path or DelayJump stay blocked until other code sets
        // allowJump back to true; the timed AI jump ignores it.
        allowJump = false;
        jumpDelay = 0;

        GameObject jumpEffect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Jump"));
        jumpEffect.transform.position = charParts.head.position + Vector2.down * 2;
        jumpEffect.transform.eulerAngles = new Vector3(-90, 0, 0);
    }
    /// <summary>
    /// The same jump as Jump without the camera shake, done only if jumpDelay has passed 0.4 and
    /// allowJump is set.
    /// </summary>
    public void DelayJump()
    {
        if (jumpDelay > 0.4f && allowJump)
        {
            charParts.head.AddForce(Vector3.up * jumpHeight);
            allowJump = false;
            jumpDelay = 0;

            GameObject jumpEffect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Jump"));
            jumpEffect.transform.position = charParts.head.position + Vector2.down * 2;
            jumpEffect.transform.eulerAngles = new Vector3(-90, 0, 0);
        }

    }
    /// <summary>
    /// Shoves both spine bodies along the joystick delta at 20000 times its size, then restarts the
    /// cooldown; calls before it elapses do nothing.
    /// </summary>
    public void Push()
    {
        if (pushDelay >= 2)
        {
            pushDelay = 0;

            Vector3 diff = androidJoystick.delta;

            charParts.spineUpper.AddForce(diff * 20000);
            charParts.spineLower.AddForce(diff * 20000);
        }
    }
    /// <summary>
    /// Shares the Push() cooldown, with a caller-given direction at half the force.
    /// </summary>
    public void Push(Vector3 dir)
    {
        if (pushDelay >= 2)
        {
            pushDelay = 0;

            charParts.spineUpper.AddForce(dir * 10000);
            charParts.spineLower.AddForce(dir * 10000);
        }
    }
}
