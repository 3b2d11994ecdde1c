/*
 * Smooths the camera toward a target point, either movePos or a rest position offset by shakes;
 * instance exposes the last-woken camera for Shake calls.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    private Camera cam;
    private Vector3 savePos;
    private Vector3 restPos;

    public static GameCamera instance;

    public bool moveToPos=false;
    public Vector3 movePos;

    private void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
        savePos = transform.position;
        restPos = savePos;
    }

    public void Update()
    {
        if (moveToPos)
        {
            transform.position = Vector3.Lerp(transform.position, movePos, Time.deltaTime * 5);
        } else
        {
            // The camera follows savePos while savePos itself drifts back to restPos, so a shake
            // decays over two smoothing stages.
            transform.position = Vector3.Lerp(transform.position, savePos, Time.deltaTime*5);
            savePos = Vector3.Lerp(savePos, restPos, Time.deltaTime*5);
        }
    }

    public void Shake(float amount = 10)
    {
        // Each axis moves by a random amount from -0.5 to 0.5 times amount, so the default 10
        // shifts x and y by up to 5 units.
        savePos += new Vector3(-0.5f + Random.value, -0.5f + Random.value, 0) * amount;
    }
}
