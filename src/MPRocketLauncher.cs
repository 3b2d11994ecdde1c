/*
 * Pickup rocket launcher. While it is held, FixedUpdate fires a pooled rocket each time the
 * unscaled timer reaches shootingSpeed. OnTrigger attaches it to the player's upper right hand and
 * registers it in CharacterWeapons. DropWeapon reverses this, tosses the launcher up and parents
 * it under the current level. After a drop, pickup stays blocked until more than 2 seconds of
 * unscaled time have passed.
 */
using Photon;
using UnityEngine;

public class MPRocketLauncher : Weapon {

    public int bullets;
    public float shootingSpeed;
    public float recoil;
    public float bulletSpeed;

    public Transform shootingPos;

    private float timerToShoot;
    private float timerToPickUp;

    private Rigidbody2D parentRb;

    [SerializeField] private ParticleSystem shootEffect;

    private void FixedUpdate()
    {
        if (allowPickUp == false)
        {
            // Unscaled time means both the pickup delay and the fire rate ignore Time.timeScale.
            timerToPickUp += Time.fixedUnscaledDeltaTime;

            if (timerToPickUp > 2f)
            {
                pickUpTrigger.SetActive(true);
                allowPickUp = true;
            }
        }

        timerToShoot += Time.fixedUnscaledDeltaTime;

        // timerToShoot keeps growing while the launcher is not held, so the first shot after a
        // pickup can fire on the next step.
        if (timerToShoot >= shootingSpeed && allowShoot)
        {
            timerToShoot = 0;
            Shoot();
        }
    }

    public void Shoot()
    {

        if(shootEffect != null)
        shootEffect.Play();

        GameObject obj = PoolManager.SpawnObject((GameObject)Resources.Load("Weapons/Rocket"));

        obj.transform.position = shootingPos.position;
        obj.GetComponent<MPRocket>().owner = owner.GetComponent<Nickname>();

        Rigidbody2D rb = obj.GetComponent<Rigidbody2D>();
        // The rocket ignores the launcher's own collider, since MPRocket explodes on any
        // collision.
        Physics2D.IgnoreCollision(rb.GetComponent<Collider2D>(), GetComponent<Collider2D>());

        // Facing comes from the sign of localScale.x, so a flipped launcher fires along -right.
        if (transform.localScale.x > 0)
            rb.AddForce(transform.right * bulletSpeed);
        else
            rb.AddForce(-transform.right * bulletSpeed);

        GameCamera.instance.Shake(2f);
        // parentRb stays null until the first pickup, so recoil applies only while held, against
        // the way the rocket flies.
        if(parentRb!=null)
        parentRb.AddForce(-transform.right * Mathf.Sign(transform.localScale.x) * recoil);

        Debug.Log(transform.rotation);
        rb.transform.rotation = transform.rotation;


    }

    public override void OnTrigger(GameObject player)
    {
        base.OnTrigger(player);
        if(used == false && allowPickUp)
        {
            // A player already holding a weapon cannot take another.
            if (player.transform.root.GetComponent<CharacterWeapons>().usedWeapon)
                return;

            owner = player;

            CharacterParts ownerParts = owner.transform.root.GetComponent<CharacterParts>();
            CharacterWeapons ownerWeapons = owner.transform.root.GetComponent<CharacterWeapons>();

            transform.position = ownerParts.rightHandUpper.transform.position;
            transform.rotation = ownerParts.rightHandUpper.transform.rotation;

            // The launcher is turned -90° about Z relative to the hand and then parented with its
            // world pose kept. localPosition is then overwritten with offset.
            transform.rotation *= Quaternion.Euler(0f, 0f, -90f);
            transform.SetParent(ownerParts.rightHandUpper.transform, true);

            transform.localPosition = offset;

            // Being kinematic keeps physics from pulling the launcher off the hand.
            GetComponent<Rigidbody2D>().isKinematic = true;

            parentRb = ownerParts.rightHandUpper;

            used = true;

            allowShoot = true;

            pickUpTrigger.SetActive(false);
            ownerWeapons.weapon = this;
            ownerWeapons.usedWeapon = true;
        }
    }

    [ContextMenu("Drop")]
    public override void DropWeapon()
    {
        GetComponent<Rigidbody2D>().isKinematic = false;

        transform.SetParent(null);
        GetComponent<Rigidbody2D>().AddForce(Vector2.up * 7000f);
        GetComponent<Rigidbody2D>().AddTorque(5000f);

        CharacterWeapons ownerWeapons = owner.transform.root.GetComponent<CharacterWeapons>();
        ownerWeapons.weapon = null;
        ownerWeapons.usedWeapon = false;

        // Clearing allowPickUp and the timer starts the 2-second wait in FixedUpdate. Setting used
        // to false lets OnTrigger accept a new owner afterwards.
        allowPickUp = false;
        timerToPickUp = 0;
        used = false;

        allowShoot = false;

        pickUpTrigger.SetActive(true);
        gameObject.layer = LayerMask.NameToLayer("Weapon");

        transform.SetParent(LevelChanger.instance.currentLevel.transform, true);
    }

}
