/*
 * Each late frame eases this object's rotation toward the Euler angles currentAngle picks from
 * rotationAngles, at rotationSpeed.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour
{
    public Vector3[] rotationAngles = new Vector3[] { Vector3.zero };
    public int  currentAngle = 0;

    [SerializeField]
    private float rotationSpeed;

    private void LateUpdate()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotationAngles[currentAngle]), Time.fixedDeltaTime*rotationSpeed);
    }
}
