/*
 * Overrides a RectTransform's layout values from inspector settings. In posisionX mode it replaces
 * the anchoredPosition components that fixedPosition sets to non-zero. In offsetX mode it sets the
 * left offset, and the right offset too when one is given.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class IphoneXUIAdjustment : MonoBehaviour
{
    public enum FixType
    {
        posisionX,
        offsetX
    }

    public FixType fixType;
    public Vector2 fixedPosition;
    public Vector2 fixedPositionOffsetMax;
   
    RectTransform targetObject;

    // Use this for initialization
    void Start()
    {

    }
    
    void FixUIElements()
    {
        Vector2 tempOfssetMin = Vector2.zero;
        Vector2 tempOfssetMax = Vector2.zero;

        switch (fixType)
        {
            case FixType.posisionX:
                tempOfssetMin = targetObject.anchoredPosition;

                // A zero component means keep the current value, so 0 itself cannot be forced;
                // e.g. fixedPosition (40, 0) on (10, 25) gives (40, 25).
                if (fixedPosition.x != 0)
                {
                    tempOfssetMin.x = fixedPosition.x;
                }

                if (fixedPosition.y != 0)
                {
                    tempOfssetMin.y = fixedPosition.y;
                }

                targetObject.anchoredPosition = tempOfssetMin;
                break;
            case FixType.offsetX:
                tempOfssetMin = targetObject.offsetMin;
                tempOfssetMax = targetObject.offsetMax;

                // Unlike the other fields, this is applied even when it is zero.
                tempOfssetMin.x = fixedPosition.x;
                if (fixedPositionOffsetMax.x != 0)
                {
                    // Negated because a negative offsetMax.x pulls the right edge inward; a
                    // setting of 20 becomes -20.
                    tempOfssetMax.x = -fixedPositionOffsetMax.x;
                }

                targetObject.offsetMin = tempOfssetMin;
                targetObject.offsetMax = tempOfssetMax;
                break;
        }
    }
}
