/*
 * Runs a held automatic gun. FixedUpdate counts unscaled physics time, fires a pooled bullet
 * whenever the interval has elapsed while allowShoot is set, and lets the gun be picked up again
 * two seconds after a drop. OnTrigger attaches the gun to the character's right upper arm and
 * records it in CharacterWeapons, which allows one weapon per character. DropWeapon undoes that
 * link and restarts the pickup cooldown.
 */
using UnityEngine;

public class Automatic : Weapon
{

    public int bullets;
    public float shootingSpeed;
    public float recoil;
    public float bulletSpeed;

    public Transform shootingPos;


    /// <summary>
    /// Seconds since the last shot. It keeps growing while the gun lies unheld, so the first shot
    /// after pickup comes on the next physics step.
    /// </summary>
    float timerToShoot;

    Rigidbody2D parentRb;

    [SerializeField]
    ParticleSystem shootEffect;

    float timerToPickUp;

    void FixedUpdate()
    {
        if (!allowPickUp)
        {
            // Unscaled time means slow motion does not stretch the pickup cooldown or the fire
            // interval.
            timerToPickUp += Time.fixedUnscaledDeltaTime;
            if (timerToPickUp > 2)
            {
                pickUpTrigger.SetActive(true);
                allowPickUp = true;
            }
        }


        timerToShoot += Time.fixedUnscaledDeltaTime;

        // shootingSpeed is an interval in seconds, not a rate. A value of 0.1 gives about one shot
        // per 0.1 s, limited by the fixed step.
        if (timerToShoot >= shootingSpeed)
        {
            if (allowShoot)
            {
                timerToShoot = 0;
                Shoot();
            }
        }
    }

    public void Shoot()
    {
        if (shootEffect != null)
            shootEffect.Play();

        GameObject newBullet = PoolManager.SpawnObject( (GameObject)Resources.Load("Weapons/Bullet"));
        newBullet.transform.position = shootingPos.position;

        newBullet.GetComponent<Bullet>().owner = owner.GetComponent<Nickname>();

         Rigidbody2D newBulletRB = newBullet.GetComponent<Rigidbody2D>();
         // Stops the new bullet from colliding with the gun that spawned it.
         Physics2D.IgnoreCollision(newBulletRB.GetComponent<Collider2D>(), GetComponent<Collider2D>());

        // A negative x scale marks a mirrored gun, so the bullet is pushed the other way.
        if (transform.localScale.x > 0)
        {
            newBulletRB.AddForce(transform.right * bulletSpeed);
        }
        else
        {
            newBulletRB.AddForce(-transform.right * bulletSpeed);
        }

        GameCamera.instance.Shake(2);
        if (parentRb != null)
            parentRb.AddForce((transform.right + Vector3.up) * recoil);

        Debug.Log(transform.rotation);
        newBulletRB.transform.rotation= transform.rotation;
    }


    public override void OnTrigger(GameObject player)
    {
        base.OnTrigger(player);

        if (!used && allowPickUp)
        {
            // A character already holding a weapon leaves this gun on the ground.
            if ( player.transform.root.GetComponent<CharacterWeapons>().usedWeapon)
            {
                return;
            }


            owner = player;

            var playerPart = owner.transform.root.GetComponent<CharacterParts>();
            var weapons = owner.transform.root.GetComponent<CharacterWeapons>();

            transform.position = playerPart.rightHandUpper.transform.position;
            transform.rotation = playerPart.rightHandUpper.transform.rotation;
            transform.rotation *= Quaternion.Euler(0, 0, -90);
            transform.SetParent(playerPart.rightHandUpper.transform, true);

            transform.localPosition= offset;


            GetComponent<Rigidbody2D>().isKinematic = true;
            parentRb = playerPart.rightHandUpper;


            used = true;
            allowShoot = true;

            pickUpTrigger.SetActive(false);

            weapons.weapon=this;
            weapons.usedWeapon = true;
        }
    }

    [ContextMenu("Drop")]
    public override void DropWeapon()
    {
        GetComponent<Rigidbody2D>().isKinematic = false;
        transform.SetParent(null);
        GetComponent<Rigidbody2D>().AddForce(Vector2.up*7000);
        GetComponent<Rigidbody2D>().AddTorque(5000);

        // Uses owner from the last pickup to clear that character's weapon slot.
        var weapons = owner.transform.root.GetComponent<CharacterWeapons>();
        weapons.weapon = null;
        weapons.usedWeapon = false;

        // Restarts the two-second cooldown that FixedUpdate counts before pickup is allowed again.
        allowPickUp = false;
        timerToPickUp = 0;

        used = false;
        allowShoot = false;

        pickUpTrigger.SetActive(true);

        gameObject.layer = LayerMask.NameToLayer("Weapon");

        transform.SetParent(LevelChanger.instance.currentLevel.transform,true);
    }

}
