/*
 * Holds inspector-set references to an avatar's animator, body and head transforms, laserGoogle
 * object and grabber triggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarReferenceHolder : MonoBehaviour
{
    public Animator mainAnimator;

    public Transform body;
    public Transform headPivot;
    public GameObject laserGoogle;
    public List<GraberTrigger> graberTrigers = new List<GraberTrigger>();
}
