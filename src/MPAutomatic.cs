/*
 * An automatic weapon that characters pick up and fire, kept in step over Photon with the master
 * client in charge. The master simulates the rigidbody and streams its position and rotation in
 * OnPhotonSerializeView, while other clients make the body kinematic and ease it toward the
 * received values in Update. The master calls WeaponSelected, which parents the weapon to the
 * owner's right upper hand and sends RPCWeaponSelected so other clients attach it too. Once
 * allowShoot is set, FixedUpdate fires on an interval: only the master spawns networked bullets,
 * but every client plays the muzzle effect.
 */
using ExitGames.Client.Photon;
using Photon;
using UnityEngine;

public class MPAutomatic : MPWeapon {
    public int bullets;
    /// <summary>
    /// Seconds between shots, counted in unscaled fixed time; 0.2 gives about five shots per second
    /// whatever Time.timeScale is.
    /// </summary>
    public float shootingSpeed;
	/// <summary>
	/// Size of the force added to the holding hand's rigidbody after each shot.
	/// </summary>
	public float recoil;
	public float bulletSpeed;
    public Transform shootingPos;

    [SerializeField]
    private ParticleSystem shootEffect;

    /// <summary>
    /// Latest state received from the master; non-master clients interpolate toward these values.
    /// </summary>
    public Vector2 pos = Vector2.zero;
    public float rot;

	private float timerToShoot;
	private float timerToPickUp;

	private Rigidbody2D parentRb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Until the first update arrives, the weapon is held where it is.
        pos = rb.position;
        rot = rb.rotation;
        // Only the master simulates physics; elsewhere the body is kinematic so the simulation
        // does not fight the streamed pose.
        if (!PhotonNetwork.isMasterClient)
        {
            rb.isKinematic = true;
        }
    }



    private void FixedUpdate() {
		if (allowShoot) {
			timerToShoot += Time.fixedUnscaledDeltaTime;
			if (timerToShoot >= shootingSpeed) {
				// The timer is reset to zero rather than reduced by the interval, so any time past
				// the interval is dropped.
				timerToShoot = 0;
				// PhotonNetwork.Instantiate in Shoot already replicates the bullet, so only the
				// master may call it or bullets would be duplicated.
				if (PhotonNetwork.isMasterClient)
                {
					Shoot();
				}
                if(shootEffect != null)
                {
                    shootEffect.Play();
                }
			}
		}
	}

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Values are read back in the order they are written: position first, then rotation.
        if (stream.isWriting)
        {
            stream.SendNext(rb.position);
            stream.SendNext(rb.rotation);
        }
        else
        {
            pos = (Vector2)stream.ReceiveNext();
            rot = (float)stream.ReceiveNext();
        }
    }

    private void Update()
    {
        if (!PhotonNetwork.isMasterClient)
        {
            // The factor is Time.fixedDeltaTime * 15; with a 0.02 s fixed step it is 0.3, so each
            // frame covers 30% of the remaining gap.
            Vector3 newPos = Vector3.Lerp(rb.position, pos, Time.fixedDeltaTime * 15);
            rb.MovePosition(newPos);
            float angle = Mathf.Lerp(rb.rotation, rot, Time.fixedDeltaTime * 15);
            rb.MoveRotation(angle);
        }
        
    }

    /// <summary>
    /// The master runs this from the pickup trigger. A weapon that is already held ignores new
    /// pickups, and the RPC carries the new owner's view ID so other clients can resolve the owner.
    /// </summary>
    public override void WeaponSelected(PhotonView player) {
		base.WeaponSelected(player);
		if (!isUsed) {
			pickUpTrigger.gameObject.SetActive(false);
			allowShoot = true;
			// owner must be set before ParentWeapon, which reads the owner's root object.
			owner = player;
			ParentWeapon();
			photonView.RPC("RPCWeaponSelected", PhotonTargets.All, player.viewID);
		}
	}

	/// <summary>
	/// Needs owner to be set and its root to carry CharacterParts and MPCharacterWeapons. Snaps to
	/// the right upper hand, turns -90° about z, parents while keeping the world pose, then
	/// overwrites the local position with offset. It keeps the hand's rigidbody for recoil and
	/// registers itself as the character's weapon.
	/// </summary>
	public void ParentWeapon() {
		if (!isUsed) {
			isUsed = true;
			CharacterParts partsController = owner.transform.root.GetComponent<CharacterParts>();
            MPCharacterWeapons weaponController = owner.transform.root.GetComponent<MPCharacterWeapons>();
			transform.position = partsController.rightHandUpper.transform.position;
			transform.rotation = partsController.rightHandUpper.transform.rotation;
			transform.rotation *= Quaternion.Euler(0, 0, -90);
			transform.SetParent(partsController.rightHandUpper.transform, true);
			transform.localPosition = offset;
			GetComponent<Rigidbody2D>().isKinematic = true;
			parentRb = partsController.rightHandUpper;
			
			isUsed = true;
			allowShoot = true;
			pickUpTrigger.SetActive(false);

            weaponController.weapon = this;
            weaponController.usedWeapon = true;
		}
	}
    /// <summary>
    /// The master skips this because WeaponSelected already attached the weapon on its side.
    /// </summary>
    [PunRPC]
    void RPCWeaponSelected(int viewID)
    {
        if (!PhotonNetwork.isMasterClient)
        {
            pickUpTrigger.gameObject.SetActive(false);
            owner = PhotonView.Find(viewID);
            ParentWeapon();
        }
    }

    public void Shoot()
    {
        // ang is the angle of -right plus 180°, so the bullet's z rotation is the weapon's own
        // angle plus 360°. For right = (1,0): ang = 180, z = 360, and the bullet's right axis is
        // (1,0), matching the weapon.
        Vector3 diff = -transform.right * bulletSpeed;
        float ang = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;

        Debug.Log(transform.rotation);
        // Instantiation data is [bulletSpeed, owner.ownerId], in the order MPBullet.Start reads
        // it.
        GameObject bullet = PhotonNetwork.Instantiate("Bullet", shootingPos.position, Quaternion.Euler(new Vector3(0, 0, 180+ang)), 0, new object[] { bulletSpeed, owner.ownerId });
        Rigidbody2D bulletRb = bullet.GetComponent<Rigidbody2D>();
        // Keeps the new bullet from colliding with the weapon that fired it.
        Physics2D.IgnoreCollision(bulletRb.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        GameCamera.instance.Shake(2);
        if(parentRb != null)
        {
            // Recoil pushes the hand along the weapon's right axis plus world up.
            parentRb.AddForce((transform.right + Vector3.up) * recoil);
        }
    }
}
