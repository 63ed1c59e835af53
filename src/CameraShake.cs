/*
 * Shakes the attached transform by jittering its local position and rotation around the pose
 * captured when Shake is called. The jitter shrinks each frame until it reaches zero, and then the
 * pose is restored. The ShakeType is cast to an index into the settings array to pick the
 * intensity and decay. The static action field points to the most recently awakened instance.
 */
using System;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public ShakeSetings[] settings;
    public static CameraShake action;
    private Vector3 originPosition;
    private Quaternion originRotation;
    private bool shaking = false;
    private Transform _transform;

    private float shake_decay = 0.002f;
    private float shake_intensity = .1f;

    private void Awake()
    {
        action = this;
        _transform = transform;
    }

    public void Shake(ShakeType type)
    {
        // A new shake is ignored while one is running, so the pose captured by the first call is
        // the one restored.
        if (shaking)
        {
            return;
        }

        // The enum's integer value must be a valid index into settings, or this throws.
        ShakeSetings params_ = settings[(int) type];

        shake_decay = params_.shake_decay;
        shake_intensity = params_.baseShake_intensity;
        
        originPosition = _transform.localPosition;
        originRotation = _transform.localRotation;
        shaking = true;
    }

    // Update is called once per frame
    private void Update()
    {
        if (!shaking)
        {
            return;
        }

        if (shake_intensity > 0)
        {
            _transform.localPosition = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
            _transform.localRotation = new Quaternion(
                originRotation.x + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.y + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.z + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f,
                originRotation.w + UnityEngine.Random.Range(-shake_intensity, shake_intensity) * .2f);

            // Decay is linear per frame, not per second: intensity 0.1 with decay 0.002 lasts
            // about 50 frames before the else branch restores the pose.
            shake_intensity -= shake_decay;
        }
        else
        {
            shaking = false;
            _transform.localPosition = originPosition;
            _transform.localRotation = originRotation;
        }
    }
}
