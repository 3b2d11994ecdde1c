/*
 * A networked bullet that a weapon spawns with PhotonNetwork.Instantiate. In Start, every copy
 * pushes itself along its right axis using the speed from the instantiation data and records the
 * shooter's ID. Only the master judges collisions. A layer outside damagedLayers triggers
 * RPCDestroy, which spawns sparks and shatters nearby Explodables. A layer inside it deals 25
 * damage to the hit character and sends RPCSpawnHitEffect. Both RPCs destroy the bullet on each
 * client.
 */
using ExitGames.Client.Photon;
using Photon;
using UnityEngine;

public class MPBullet : Photon.MonoBehaviour {
	public LayerMask damagedLayers;
	public GameObject explode;
	private bool isUsed;

	public int idOwner;

    private Quaternion lastRotation;

    private void Start()
    {
        // Index 0 is the launch force and index 1 the owner ID; this order must match the array
        // built by the shooter.
        GetComponent<Rigidbody2D>().AddForce(transform.right * (float)photonView.instantiationData[0]);
        idOwner = (int)photonView.instantiationData[1];
    }
    private void Update()
    {
        // Stores the rotation each frame so the hit effect can use the last rotation recorded
        // before the collision.
        lastRotation = transform.rotation;
    }
    private void OnCollisionEnter2D(Collision2D collision) {
        if (PhotonNetwork.isMasterClient)
        {
        // Layer bit test: a layer 8 object gives 1 << 8 = 256, and a zero result from the AND with
        // damagedLayers means the object cannot be damaged.
        if ((((1 << collision.gameObject.layer) & damagedLayers)) == 0) {
                photonView.RPC("RPCDestroy", PhotonTargets.All, collision.contacts[0].point, collision.contacts[0].normal);
        } else {
            Transform parent = collision.gameObject.transform.root;
            // The hit object's root must carry MPCharacterParams; the 25 damage is credited to
            // idOwner.
            parent.GetComponent<MPCharacterParams>().Damage(25, idOwner);

                photonView.RPC("RPCSpawnHitEffect", PhotonTargets.All, collision.contacts[0].point, parent.GetComponent<PhotonView>().viewID);
            }
        }
    }    
    [PunRPC]
    void RPCSpawnHitEffect(Vector2 pos, int viewID)
    {
        GameObject particle = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
        particle.transform.position = pos;
        particle.transform.rotation = Quaternion.Euler(-lastRotation.eulerAngles.z, 90, 0);

        ParticleSystem.MainModule main = particle.GetComponent<ParticleSystem>().main;

        // The hit particles take the struck character's colour when its view carries
        // CharacterColor.
        PhotonView hittedPlayer = PhotonView.Find(viewID);
        CharacterColor characterColor = hittedPlayer.GetComponent<CharacterColor>();

        if (characterColor != null)
        {
            main.startColor = characterColor.characterColor;
        }
        GameObject.Destroy(gameObject);
    }
    [PunRPC]
    private void RPCDestroy(Vector2 pos, Vector2 norm) {
		

		GameObject particle = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Sparks"));
		particle.transform.position = pos;
		particle.transform.rotation = Quaternion.LookRotation(pos, norm);
		particle.transform.rotation *= Quaternion.Euler(180, 0, 0);
		
		// A cast of zero distance with radius 1 collects every collider within one unit of the
		// impact point.
		RaycastHit2D[] hits = Physics2D.CircleCastAll(pos, 1, Vector2.up, 0);
		foreach (var hit in hits) {
			var e = hit.transform.gameObject.GetComponent<Explodable>();
			if (e != null) {
				e.fragmentInEditor();
				e.explode();
			}
		}
		GameObject.Destroy(gameObject);
	}
}
