/*
 * Drives a ragdoll character by pushing its head rigidbody, for a local player, a local AI or a
 * networked copy. On the owning client, FixedUpdate advances the jump, push and retarget timers
 * and applies horizontal force, from the joystick or toward a random AI target. Jumps add an
 * upward impulse and reach the other clients by RPC. Remote copies do no steering:
 * OnPhotonSerializeView streams the owner's head position, and Update eases the copy's head toward
 * it. Body parts touching the world set allowJump back to true.
 */
using UnityEngine;

public class MPCharacterController : Photon.MonoBehaviour
{

    private PhysicsController physicsController;
    private CharacterParts characterParts;
    private MPCharacterParams characterParams;

    public bool allowJump = true;
    public float jumpHeight = 100;
    [HideInInspector]
    public Stick joyStick;
    public bool isAI = false;

    private float jumpDelay;
    private float retargetDelay;
    private bool jumpPressed;
    [HideInInspector]
    public float pushDelay;
    public bool inMove = false;
    void Awake()
    {
        this.characterParts = GetComponent<CharacterParts>();
        this.physicsController = GetComponent<PhysicsController>();
        this.characterParams = GetComponent<MPCharacterParams>();
        // With int arguments, Random.Range excludes the upper bound, so the AI target is an
        // integer point from -20 to 19 on each axis.
        aiMovePos = new Vector3(Random.Range(-20,20), Random.Range(-20, 20), 0);
    }
Vector2 lastVel;
Vector3 aiMovePos;
    public Vector2 headPos = Vector2.zero;
    bool firstStart = false;
    public void FixedUpdate()
    {
        if (photonView.isMine)
        {
            lastVel = characterParts.head.velocity;
            if (isAI)
                jumpDelay += Time.fixedDeltaTime / 2;
            else
                jumpDelay += Time.fixedDeltaTime;
            // pushDelay stops counting once it reaches 2, the value Push needs before it fires.
            if (pushDelay < 2)
            {
                if (isAI)
                    pushDelay += Time.fixedDeltaTime / 2;
                else
                    pushDelay += Time.fixedDeltaTime;
            }
            retargetDelay += Time.fixedDeltaTime;
            if (isAI)
            {
                // The retarget timer runs at full speed, so the AI picks a new target every 5
                // seconds.
                if (retargetDelay > 5)
                {
                    aiMovePos = new Vector3(Random.Range(-20, 20), Random.Range(-20, 20), 0);
                    retargetDelay = 0;
                }
                if (jumpDelay > 3)
                {
                    Jump();
                    jumpDelay = 0;
                }
                Vector3 dir = -(characterParts.head.transform.position - aiMovePos).normalized;
                if (dir.magnitude > 0)
                    inMove = true;
                else
                    inMove = false;
                dir *= characterParams.movementSpeed;
                // dir is a unit vector scaled by movementSpeed, so dir.y > 2 needs a target well
                // above the head; for example, speed 10 with the target straight up gives 10.
                if (allowJump && dir.y > 2 && jumpDelay > 0.4f)
                {
                    Jump();
                }
                // The vertical part is dropped so steering only pushes sideways; height comes from
                // jumps alone.
                dir.y = 0;
                characterParts.head.AddForce(dir);
            }
            else
            {
                Vector3 dir;
              Vector3 vectorMove = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
                dir = vectorMove.normalized;
                dir = joyStick.delta;
                if (dir.magnitude > 0)
                    inMove = true;
                else
                    inMove = false;
                dir *= characterParams.movementSpeed;
                if (allowJump && jumpPressed)
                {
                    if (jumpDelay > 0.4f)
                    {
                        // The RPC goes to all clients, but RPCJump ignores the owner, so the owner
                        // jumps once here and each copy jumps once through the RPC.
                        photonView.RPC("RPCJump", PhotonTargets.All);
                        Jump();
                    }
                }
                // Cleared each step, so a press made while a jump is not allowed is not saved for
                // later.
                jumpPressed = false;
                dir.y = 0;
                characterParts.head.AddForce(dir);
            }
        }
    }


    public void Jump()
    {
        GameCamera.instance.Shake(10);
        characterParts.head.AddForce(Vector3.up * jumpHeight);
        allowJump = false;
        jumpDelay = 0;
        GameObject effect = PoolManager.SpawnObject(Resources.Load("Effects/Jump") as GameObject);
        effect.transform.position = characterParts.head.position + Vector2.down * 2;
        effect.transform.eulerAngles = new Vector3(-90, 0, 0);
    }
    /// <summary>
    /// Gives the same impulse and effect as Jump, but only when more than 0.4 has passed on the
    /// jump timer and a jump is allowed, and without the camera shake.
    /// </summary>
    public void DelayJump()
    {
        if (jumpDelay > 0.4f && allowJump)
        {
            characterParts.head.AddForce(Vector3.up * jumpHeight);
            allowJump = false;
            jumpDelay = 0;
            GameObject effect = PoolManager.SpawnObject(Resources.Load("Effects/Jump") as GameObject);
            effect.transform.position = characterParts.head.position + Vector2.down * 2;
            effect.transform.eulerAngles = new Vector3(-90, 0, 0);
        }
    }
    public void Push()
    {
        // Pushes both spine bodies along the joystick direction with 20000 force per unit of stick
        // deflection.
        if (pushDelay >= 2)
        {
            pushDelay = 0;
            Vector3 direction = joyStick.delta;
            characterParts.spineUpper.AddForce(direction * 20000);
            characterParts.spineLower.AddForce(direction * 20000);
        }
    }
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(characterParts.head.position);
        }
        else
        {
            this.headPos = (Vector2)stream.ReceiveNext();
        }
    }
    private void Update()
    {
        // Space is down for one rendered frame only, which may run no physics step, so the press
        // is kept for the next FixedUpdate.
        if (Input.GetKeyDown(KeyCode.Space))
            jumpPressed = true;
        if (!photonView.isMine)
        {
            // The first non-zero position from the stream moves the whole copy to one unit above
            // the owner's head instead of easing in from its spawn point.
            if (this.headPos != Vector2.zero && !this.firstStart)
            {
                this.firstStart = true;
                this.transform.position = headPos + Vector2.up;
            }
            // Each frame covers the fraction fixedDeltaTime * 15 of the remaining gap, for example
            // 0.3 when fixedDeltaTime is 0.02.
            Vector3 pos = Vector3.Lerp(characterParts.head.position, headPos, Time.fixedDeltaTime * 15f);
            characterParts.head.MovePosition(pos);

        }
    }
    [PunRPC]
    public void RPCJump()
    {
        if (!photonView.isMine)
        {
            Jump();
        }

    }
}
