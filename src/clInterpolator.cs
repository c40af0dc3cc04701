/*
 * Produces a value that ping-pongs between 0 and 1 over time. After a start delay it ramps up over
 * interpolationTime seconds, holds at 1 for waveDelay, ramps back down, holds at 0, and then
 * repeats with no end. A caller invokes process() once per frame, reads currentIntepolationValue,
 * and checks the return code to learn when a ramp ends. waveState drives the cycle: 0 is the start
 * delay, 1 is ramping and 2 is holding at an end. The static helpers reshape a linear 0..1 value
 * into curved profiles and do not use instance state.
 */
using UnityEngine;

public class clInterpolator
{
    /// <summary>
    /// Return codes of process(): DIR_CHANGED on the frame the ramp reaches 1, COMPLETED on the
    /// frame it falls back to 0, and INTERPOLATING otherwise.
    /// </summary>
    public const int INTERPOLATING     = 0;
    public const int DIR_CHANGED       = 1;
    public const int COMPLETED         = 2;

    /// <summary>
    /// Only process() checks currentState, and reset() leaves it unchanged.
    /// </summary>
    public const int STATE_RUNNING = 1;
    public const int STATE_PAUSED = 0;

    public float interpolationTime;
    /// <summary>
    /// Ramp position, changed only while waveState is 1 and then copied into the public
    /// currentIntepolationValue that callers read.
    /// </summary>
    private float internalInterpolationCurrentValue;

    public int currentState;
    public float currentIntepolationValue;

    /// <summary>
    /// +1 while ramping up and -1 while ramping down; it is flipped only when a hold in state 2
    /// ends.
    /// </summary>
    public float waveDirection;
    private float waveDelay;
    private float waveStartDelay;
    private int waveState;
    private float waveElapsedTime;

    //------------------------------------------------------------
    public clInterpolator(float interpolationTime_, float waveDelay_, float waveStartDelay_)
    {
        interpolationTime = interpolationTime_;
        internalInterpolationCurrentValue = 0;
        waveDirection = 1;
        waveDelay = waveDelay_;
        waveStartDelay = waveStartDelay_;
        waveState = 0;
        waveElapsedTime = 0;
        currentState = STATE_RUNNING;
    }
    //------------------------------------------------------------
    public int process()
    {
        int result = 0;

        if(currentState == STATE_PAUSED)
        {
            // A paused interpolator returns 0, which equals INTERPOLATING, so callers cannot tell
            // a pause from progress by the return value alone.
            return result;
        }

        float increment = Time.deltaTime;
        // Time.deltaTime is 0 when timeScale is 0, so a fixed step of about one 60 fps frame keeps
        // the animation moving while the game is frozen.
        if(Time.timeScale == 0)
        {
            increment = 0.016f;
        }
        result = INTERPOLATING;
        //chekar el estado, el tiempo y obtener el linearValue
        if(waveState == 0)
        {
            // The output is held at 0 during the start delay. The state checks are sequential ifs,
            // not else-ifs, so the frame that ends the delay also runs the ramp below.
            currentIntepolationValue = 0;
            waveElapsedTime += increment;

            if(waveElapsedTime >= waveStartDelay)
            {
                waveElapsedTime = 0;
                waveState = 1;
            }
        }
        if(waveState == 1)
        {
            // Example: an interpolationTime of 2 and a step of 0.016 s give 0.008 per frame, so a
            // full ramp takes 125 frames; waveDirection sets the sign. An interpolationTime of 0
            // gives an infinite step, and the ramp finishes in one frame.
            float d = increment / interpolationTime * waveDirection;
            internalInterpolationCurrentValue += d;
            
            // The overshoot is clamped to the end value, so the next ramp starts exactly at 1 or
            // 0.
            if(internalInterpolationCurrentValue >= 1 && waveDirection == 1)
            {
                waveState = 2;
                internalInterpolationCurrentValue = 1;
                currentIntepolationValue = internalInterpolationCurrentValue;
                
                result = DIR_CHANGED;
            }
            else if(internalInterpolationCurrentValue <= 0 && waveDirection == -1)
            {
                waveState = 2;
                internalInterpolationCurrentValue = 0;
                currentIntepolationValue = internalInterpolationCurrentValue;

                result = COMPLETED;
            }

            currentIntepolationValue = internalInterpolationCurrentValue;
        }
        // This block is entered on the same frame a ramp ends, so the hold timer already receives
        // that frame's increment. After waveDelay the direction flips and ramping resumes. As a
        // result COMPLETED does not stop the cycle, and the value rises again after its hold at 0.
        if(waveState == 2)
        {
            if(waveDirection > 0)
            {
                currentIntepolationValue = 1;
            }
            else
            {
                currentIntepolationValue = 0;
            }
            waveElapsedTime += increment;

            if(waveElapsedTime >= waveDelay)
            {
                waveElapsedTime = 0;
                waveState = 1;
                waveDirection = -waveDirection;
            }
        }
        return result;
    }
    //------------------------------------------------------------
    public void reset()
    {
        // Restarts from the start delay with the value rising, and keeps the timing parameters.
        internalInterpolationCurrentValue = 0;
        currentIntepolationValue = 0;
        waveDirection = 1;
        waveState = 0;
        waveElapsedTime = 0;
    }
    //------------------------------------------------------------
    public void pause()
    {
        currentState = STATE_PAUSED;
    }
    //------------------------------------------------------------
    public void start()
    {
        currentState = STATE_RUNNING;
    }
    //------------------------------------------------------------
    public void updateParameters(float interpolationTime_, float waveDelay_, float waveStartDelay_)
    {
        interpolationTime = interpolationTime_;
        waveDelay = waveDelay_;
        waveStartDelay = waveStartDelay_;
        // The new timings take effect from a fresh cycle, start delay included.
        reset();
    }
    //------------------------------------------------------------
    public void setElapsedTime(float elapsed)
    {
        // Sets the timer of whichever delay phase is active, either the start delay or the hold;
        // the ramp phase does not read it.
        waveElapsedTime = elapsed;
    }
    //------------------------------------------------------------
    public float getElapsedTime()
    {
        return waveElapsedTime;
    }
    //------------------------------------------------------------
    public void setInterpolationValue(float v)
    {
        // Sets only the ramp position. currentIntepolationValue picks it up on the next process()
        // call while ramping, and the end checks there clamp any value past 0 or 1.
        internalInterpolationCurrentValue = v;
    }
    //------------------------------------------------------------
    //conversion a distintas curvas
    //------------------------------------------------------------
    public static float LinearToSquareInterpolation(float linearValue)
    {
        // A parabola that peaks halfway: x=0 gives 0, x=0.25 gives t=-0.5 and so 0.75, x=0.5 gives
        // 1, and x=1 gives 0.
        float t = linearValue * 2 - 1;
        return -(t * t) + 1;
    }
    //------------------------------------------------------------
    public static float LinearToSquareInvertedInterpolation(float linearValue)
    {
        // The mirror of the curve above: 1 at both ends and 0 at x=0.5, while x=0.25 gives 0.25.
        float t = linearValue * 2 - 1;
        return t * t;
    }
    //------------------------------------------------------------
    public static float LinearToCosDoubleCycleInterpolation(float linearValue)
    {
        // One full cosine period over 0..1, using 3.14 for π: 0 at x=0, 1 at x=0.5, and back near
        // 0 at x=1.
        float t = linearValue * 3.14f * 2;
        return -Mathf.Cos(t) / 2 + 0.5f;
    }
    //------------------------------------------------------------
    public static float LinearToCosInterpolation(float linearValue)
    {
        // Half a period, giving an ease-in-out from 0 at x=0 to nearly 1 at x=1, with x=0.5 giving
        // about 0.5.
        float t = linearValue * 3.14f;
        return -Mathf.Cos(t) / 2 + 0.5f;
    }
    //------------------------------------------------------------
    public static float LinearToCosInvertedInterpolation(float linearValue)
    {
        // The reverse of LinearToCosInterpolation, falling from about 1 at x=0 to nearly 0 at x=1.
        float t = linearValue * 3.14f;
        return Mathf.Cos(t) / 2 + 0.5f;
    }
}
