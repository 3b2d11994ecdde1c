/*
 * Keeps a body part held up on each physics step by pushing it upward. The force grows as the
 * ground below gets closer and drops to zero at the ray's length. The ground is found on the world
 * layers of the root MPCharacterParams.
 */
using UnityEngine;

public class MPHeadForcer : MonoBehaviour
{
    private RaycastHit2D hit;
    private MPCharacterParams characterParams;
    private Rigidbody2D rb;

    [SerializeField]     private Gradient gradient       = new Gradient();
    [SerializeField]     private float    headForce      = 3000;
    [SerializeField]     private float    height         = 4;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        characterParams = transform.root.GetComponent<MPCharacterParams>();
    }
    private void FixedUpdate()
    {
        hit = Physics2D.Raycast(transform.position, Vector2.down, height, characterParams.worldLayers);
        if (hit.collider)
        {
            // Example: with height 4 and ground 1 unit below, this gives 0.25, so the push is 0.75
            // × 3000 = 2250; at the full 4 units it falls to zero.
            float normalPercent = Vector3.Distance(transform.position, hit.point) / height;
            Debug.DrawLine(transform.position, hit.point, gradient.Evaluate(normalPercent));
            rb.AddForce((Vector3.up * ((1 - normalPercent) * headForce)), ForceMode2D.Force);
        }
        else
        {
            Debug.DrawLine(transform.position, transform.position + Vector3.down * 10f, Color.white);
        }
    }
    
}
