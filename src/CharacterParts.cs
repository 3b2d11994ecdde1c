/*
 * Holds references to a ragdoll's limbs and can pull its eleven rigidbody limbs back to the pose
 * they had at startup. Awake records each limb's local position and rotation into arrays aligned
 * with transforms; after Reset, every physics step eases each limb toward its record until
 * StopReset is called.
 */
using System.Collections.Generic;
using UnityEngine;


public class CharacterParts : MonoBehaviour
{

    [Header("Spine")]
    public Rigidbody2D spineUpper;
    public Rigidbody2D spineLower;
    [Header("Head")]
    public Rigidbody2D head;
    [Header("Left Hand")]
    public Transform leftHand;
    public Rigidbody2D leftHandUpper;
    public Rigidbody2D leftHandLower;
    [Header("Right Hand")]
    public Transform rightHand;
    public Rigidbody2D rightHandUpper;
    public Rigidbody2D rightHandLower;
    [Header("Left Leg")]
    public Transform leftLeg;
    public Rigidbody2D leftLegUpper;
    public Rigidbody2D leftLegLower;
    [Header("Right Leg")]
    public Transform rightLeg;
    public Rigidbody2D rightLegUpper;
    public Rigidbody2D rightLegLower;

    [Header("Other:")]
    public SpriteRenderer healthSprite;

    private Vector3[] lastData;

    public Vector3[] savePosData;
    public Vector3[] saveRotData;

    private bool isReset = false;

    public List<Transform> transforms = new List<Transform>();

    /// <summary>
    /// Every rigidbody field must be assigned in the scene, or this throws; the hand and leg
    /// Transform fields are not part of the list.
    /// </summary>
    private void Awake()
    {
        transforms.Add(spineUpper.transform);
        transforms.Add(spineLower.transform);
        transforms.Add(head.transform);
        transforms.Add(leftHandUpper.transform);
        transforms.Add(leftHandLower.transform);
        transforms.Add(rightHandUpper.transform);
        transforms.Add(rightHandLower.transform);
        transforms.Add(leftLegUpper.transform);
        transforms.Add(leftLegLower.transform);
        transforms.Add(rightLegUpper.transform);
        transforms.Add(rightLegLower.transform);

        // Index i in both arrays belongs to transforms[i], so the order of the Adds above fixes
        // the mapping.
        savePosData = new Vector3[transforms.Count];
        saveRotData = new Vector3[transforms.Count];

        for (int i = 0; i < transforms.Count; i++)
        {
            savePosData[i] = transforms[i].localPosition;
            saveRotData[i] = transforms[i].localEulerAngles;
        }
    }

    public void FixedUpdate()
    {

        if (isReset)
        {
            for (int i = 0; i < transforms.Count; i++)
            {
                Transform t = transforms[i];
                // Inside FixedUpdate Time.deltaTime equals the fixed step, so at a 0.02 s step
                // each update closes 10% of the remaining gap, never quite reaching the saved
                // pose.
                t.localPosition = Vector3.Lerp(t.localPosition, savePosData[i], Time.deltaTime*5);
                // Rotations are blended as quaternions, so an angle just past 0 stored near 360
                // turns the short way round.
                t.localRotation = Quaternion.Lerp(t.localRotation, Quaternion.Euler(saveRotData[i]), Time.deltaTime*5);
            }
        }
    }
    public void Reset()
    {
        isReset = true;
    }
    public void StopReset()
    {
        isReset = false;
    }
}
