/*
 * Rocket projectile that explodes on any 2D collision. It shakes the camera, returns itself to the
 * pool and spawns an explosion effect. It then breaks every Explodable within 5 units and deals 10
 * damage, credited to owner, to each character in range. It tints a hit effect with that
 * character's color and pushes nearby "piece" colliders outward.
 */
using UnityEngine;

public class MPRocket : MonoBehaviour
{
    public LayerMask damagedLayers;

    public Nickname owner;

    void OnCollisionEnter2D(Collision2D collision)
    {
        GameCamera.instance.Shake(20f);
        // The rocket is released first, but its transform.position is still read for every later
        // step.
        PoolManager.ReleaseObject(gameObject);

        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(transform.position, 5f);
        GameObject effect = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/Explosion"));
        effect.transform.position = transform.position;
        var damagedBodies = new System.Collections.Generic.List<Transform>();

        foreach (Collider2D hitcollider in hitColliders)
        {
            if (hitcollider.gameObject.GetComponent<Explodable>() != null)
            {
                Explodable explodable = hitcollider.gameObject.GetComponent<Explodable>();
                explodable.fragmentInEditor();
                explodable.explode();
            }

            // Damage is applied once per character, however many of its colliders are in range.
            Transform hitBody = hitcollider.gameObject.transform.root;
            if (hitBody.GetComponent<CharacterParams>() != null && !damagedBodies.Contains(hitBody))
            {
                damagedBodies.Add(hitBody);
                hitBody.GetComponent<CharacterParams>().Damage(10, owner);

                GameObject blood = PoolManager.SpawnObject((GameObject)Resources.Load("Effects/PlayerHit"));
                blood.transform.position = hitcollider.transform.position;

                ParticleSystem.MainModule settings = blood.GetComponent<ParticleSystem>().main;
                // The damaged root must also carry CharacterColor, and the spawned effect must
                // carry a ParticleSystem.
                settings.startColor = hitBody.GetComponent<CharacterColor>().characterColor;
            }
        }
        
        // The overlap is queried again after the explode calls, so colliders that exist only by
        // then are also pushed.
        hitColliders = Physics2D.OverlapCircleAll(transform.position, 5f);
        foreach (Collider2D hitcollider in hitColliders)
        {
            if (hitcollider.name.Contains("piece"))
            {
                hitcollider.GetComponent<Rigidbody2D>().AddExplosionForce(5000f, transform.position, 5f);
            }
        }

    }
}
