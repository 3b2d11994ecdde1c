/*
 * Handles the single impact of a pooled bullet. On its first collision it either sparks and
 * shatters scenery or damages the character it hit, then returns itself to PoolManager. Update
 * records the rotation each frame so the hit effect can face along the flight path.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    public LayerMask damagedLayers;
    public GameObject explode;
    bool isUsed;

    public Nickname owner;


    Quaternion lastRotation;

    void Update()
    {
        // Collision callbacks run before Update in a frame, so this still holds the heading from
        // before the impact.
        lastRotation = transform.rotation;
    }

    void OnCollisionEnter2D(Collision2D collision) {

        // A layer outside damagedLayers gets sparks and breaks any Explodable there. A layer
        // inside it takes 25 damage credited to the owner and is knocked away from the bullet.
        // Only the sparks and hit particles wait on the effects setting.
        if ((1 << collision.gameObject.layer & damagedLayers) == 0)
        {
            if (GameSettings.Instance.effects)
            {
                GameObject spark = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Sparks"));
                spark.transform.position = collision.contacts[0].point;

                spark.transform.rotation = Quaternion.LookRotation(collision.contacts[0].point, collision.contacts[0].normal);
                spark.transform.rotation *= Quaternion.Euler(180, 0, 0);
            }

            Explodable expl = collision.gameObject.GetComponent<Explodable>();
            if (expl != null)
            {
                expl.fragmentInEditor();
                expl.explode();
            }
        }
        else
        {
            var root = collision.gameObject.transform.root;

            // Damage goes to the CharacterParams on the root of the hit object, so striking any
            // body part counts, and the owner is credited.
            root.GetComponent<CharacterParams>().Damage(25, owner);

            // The push scales with the distance between the two centres. An offset of 0.5 units
            // gives a force of 5000 along it.
            Vector3 torque = collision.transform.position - transform.position;
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(torque*10000);

            if (GameSettings.Instance.effects)
            {
                GameObject spark = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
                spark.transform.position = collision.contacts[0].point;
                spark.transform.rotation = Quaternion.Euler(-lastRotation.eulerAngles.z, 90, 0);
                var main = spark.GetComponent<ParticleSystem>().main;
                main.startColor = root.GetComponent<CharacterColor>().characterColor;
            }
        }
        PoolManager.ReleaseObject(gameObject);
    }
}
