/*
 * Keeps a physics body in step across clients with the master in charge. The master simulates and
 * streams position and rotation, while other clients make the body kinematic and ease toward the
 * values received. The factor Time.fixedDeltaTime * 15 comes to 0.3 per frame at a 0.02 s step.
 */
using Photon;
using UnityEngine;

public class MPSyncObject : Photon.MonoBehaviour
{
    public Vector2 pos = Vector2.zero;
    public float rot;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // Until the first update arrives, the body is held where it is.
        pos = rb.position;
        rot = rb.rotation;
        // With OwnershipOption.Request, other clients may ask to own this view, and the current
        // owner must grant each request.
        photonView.ownershipTransfer = OwnershipOption.Request;
        if (!PhotonNetwork.isMasterClient)
        {
            rb.isKinematic = true;
        }

    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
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
            Vector3 newPos = Vector3.Lerp(rb.position, pos, Time.fixedDeltaTime * 15);
            rb.MovePosition(newPos);
            float angle = Mathf.Lerp(rb.rotation, rot, Time.fixedDeltaTime * 15);
            rb.MoveRotation(angle);
        }
    }
}
