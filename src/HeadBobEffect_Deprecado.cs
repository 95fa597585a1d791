/*
 * Bobs the local y along a sine wave while the Vertical axis is nonzero. The phase grows by
 * bobbingSpeed each frame and wraps at 2π, and the amplitude is scaled by the axis size, clamped
 * to 1. With no input the phase resets and the position is left alone.
 */
using UnityEngine;

public class HeadBobEffect_Deprecado : MonoBehaviour
{
    [SerializeField]
    private float bobbingSpeed;
    [SerializeField]
    private float bobbingAmount;
    [SerializeField]
    private float midpoint;
    private float timer;
    public void LateUpdate()
    {
        float waveSlice = 0.0f;
        float horizontal = Input.GetAxis("Vertical");
        float vernical = 0;
        if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vernical) == 0)
        {
            timer = 0.0f;
        }
        else
        {
            // The sine is read before the phase moves on, so the first moving frame has phase 0
            // and makes no change.
            waveSlice = Mathf.Sin(timer);
            timer = timer + bobbingSpeed;
            if (timer > Mathf.PI * 2)
            {
                timer = timer - (Mathf.PI * 2);
            }
        }
        if (waveSlice != 0)
        {
            float translateChange = waveSlice * bobbingAmount;
            float totalAxes = Mathf.Abs(horizontal) + Mathf.Abs(vernical);
            totalAxes = Mathf.Clamp(totalAxes, 0.0f, 1.0f);
            // For example, axis 0.5, amount 0.1 and sine 1 give y = midpoint + 0.05.
            translateChange = totalAxes * translateChange;
            Vector3 v3t = transform.localPosition;
            v3t.y = midpoint + translateChange;
            transform.localPosition = v3t;
        }
    }
}
