/*
 * Handles one physics limb of a networked ragdoll character. Start takes the character's
 * parameters, controller and PhotonView owner from the root object, and this part's sprite and
 * body from its own object. Contact with world layers lets the character jump again and can puff
 * smoke. Fast hits from damaged layers start the Damage coroutine, which reports one point of
 * damage, flashes the sprite red and blocks more damage until the fade and one more second have
 * passed. FixedUpdate can also push the part with a steady force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MPBodyPart : MonoBehaviour
{
    public int damage = 1;
    public bool allowBulletTime = true;
    public bool activedPart = true;

    public bool allowDamage = false;
    bool allowGetDamage = true;
    MPCharacterParams charParams;
    MPCharacterController charController;
    SpriteRenderer spriteRenderer;
    /// <summary>
    /// Colour read in Start; the red flash fades back to it.
    /// </summary>
    Color spriteColor;
    PartRounder partRounder;
    Rigidbody2D rb;

    [SerializeField]
    bool makeSmoke = false;
    public bool downForce = false;

    [SerializeField]
    float downForcePower = 200f;
    [SerializeField]
    Vector3 forceOffset = Vector3.down;
    int ownerID = -1;
    void Start()
    {
        this.charParams = transform.root.GetComponent<MPCharacterParams>();
        this.charController = transform.root.GetComponent<MPCharacterController>();
        this.spriteRenderer = GetComponent<SpriteRenderer>();
        this.partRounder = GetComponent<PartRounder>();
        this.spriteColor = this.spriteRenderer.color;
        this.rb = GetComponent<Rigidbody2D>();
        this.ownerID = transform.root.GetComponent<PhotonView>().ownerId;
    }
    private void FixedUpdate()
    {
        // Applied every physics step while downForce is set; with the defaults this is
        // Vector3.down * 200, a constant pull on top of gravity.
        if (downForce)
            rb.AddForce(forceOffset * downForcePower);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!activedPart)
            return;
        // Layer mask test: a collider on layer 8 gives 1 << 8 = 256, which is non-zero only if bit
        // 8 is set in worldLayers. Touching the world lets the controller jump again.
        if ((1 << collision.gameObject.layer & charParams.worldLayers.value) != 0)
        {
            this.charController.allowJump = true;
            if (!charParams.isDeath && makeSmoke)
            {
                GameObject effect = PoolManager.SpawnObject(Resources.Load("Effects/TouchSmoke") as GameObject);
                effect.transform.position = collision.contacts[0].point;
                effect.transform.eulerAngles = new Vector3(-90, 0, 0);
            }
        }
        if ((1 << collision.gameObject.layer & charParams.damagedLayers.value) != 0)
        {
            Vector2 vel = collision.rigidbody.velocity;
            // Contacts where the other body's own speed is under 20 neither damage this part nor
            // spawn the hit effect.
            if (vel.magnitude < 20)
                return;
            // No damage is taken again until the flash and the second after it have passed.
            if (allowDamage && allowGetDamage)
            {
                // Stops any fade left over, so two fades never fight over the colour.
                StopAllCoroutines();
                // Passes the attacker's PhotonView owner id, so the hit is credited to whoever made it.
                StartCoroutine(Damage(collision.transform.root.GetComponent<PhotonView>().ownerId));
                
            }
            Vector2 velo = collision.relativeVelocity;
            // The spark effect uses relative velocity instead, so it appears only on hard impacts
            // above 150, tinted with this character's colour.
            if (velo.magnitude > 150)
            {
                GameObject effect = PoolManager.SpawnObject(Resources.Load("Effects/PlayerHit") as GameObject);
                effect.transform.position = collision.contacts[0].point;
                effect.transform.rotation = Quaternion.LookRotation(collision.relativeVelocity.normalized, Vector3.forward);
                var mainParticle = effect.GetComponent<ParticleSystem>().main;
                mainParticle.startColor = charParams.GetComponent<CharacterColor>().characterColor;
            }
        }
    }
    IEnumerator Damage(int idOwner)
    {
        if (allowDamage)
        {
            charParams.Damage(1, idOwner);
            allowGetDamage = false;
            Gradient gr = new Gradient();
            // Red sits at key time 1 and the original colour at 0. The loop walks t from 1 to 0 in
            // steps of 0.01, so the colour fades from red back to normal over about 100 physics
            // steps.
            gr.colorKeys = new GradientColorKey[] { new GradientColorKey(Color.red, 1), new GradientColorKey(spriteColor, 0) };
            for (float t = 1; t > 0; t -= 0.01f)
            {
                spriteRenderer.color = gr.Evaluate(t);
                // PartRounder is optional; when its upper and lower sprites exist, they fade along
                // with this one.
                if (partRounder != null)
                {
                    if (partRounder.upperSprite != null)
                        partRounder.upperSprite.color = gr.Evaluate(t);
                    if (partRounder.lowerSprite != null)
                        partRounder.lowerSprite.color = gr.Evaluate(t);
                }
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForSeconds(1);
            allowGetDamage = true;
        }
    }
}
