/*
 * Plain class, not a component, that runs slow motion; its owner must call Update every frame.
 * BulletTime stores a target scale, duration and fade times and raises BulletTimeStart. Update
 * then eases Time.timeScale down to the target, holds it for the duration, eases it back to 1 and
 * raises BulletTimeEnd. While active, it scales Time.fixedDeltaTime with the time scale and raises
 * BulletTimeWhile each frame. The events are static, so subscribers hear every instance.
 */
using UnityEngine;

public class TimeManager
{
    public delegate void BulletTimeHandler();

    public static event BulletTimeHandler BulletTimeStart;
    public static event BulletTimeHandler BulletTimeWhile;
    public static event BulletTimeHandler BulletTimeEnd;

    protected bool bulletTime;
    protected float duration;
    protected float timeScale = 1.0f;
    protected float fadeIn = 1.0f;
    protected float fadeOut = 1.0f;
    protected float fixedDeltaTime = 0.02F;

	public TimeManager()
    {
        // Captures the physics step at construction so later code can restore it.
        fixedDeltaTime = Time.fixedDeltaTime;
    }

    public void BulletTime(float timeScale = 0.5f, float duration = 5.0f, float fadeIn = 2.0f, float fadeOut = 1.0f)
    {
        bulletTime = true;
        this.timeScale = timeScale;
        this.duration = duration;
        this.fadeIn = fadeIn;
        this.fadeOut = fadeOut;

        if (BulletTimeStart != null)
        {
            BulletTimeStart();
        }
    }

    public void EndBulletTime()
    {
        // Stops at once and restores the timings without raising BulletTimeEnd.
        bulletTime = false;
        timeScale = 1.0f;
        duration = 0.0f;
        fadeIn = 1.0f;
        fadeOut = 1.0f;
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = fixedDeltaTime;
    }

    //Actualización particular de esta clase.
    public void Update()
    {
        if (!bulletTime) return;

        if (fadeIn > 0.0f)
        {
            // Each step lowers the scale by (1 minus target divided by fadeIn) times the scaled
            // frame time. With target 0.5 and fadeIn 1, each step removes half the scaled delta,
            // and the scale snaps to the target once it passes it.
            Time.timeScale -= (1.0f - timeScale / fadeIn) * (Time.deltaTime * Time.timeScale);

            if (Time.timeScale < timeScale)
            {
                Time.timeScale = timeScale;
                fadeIn = 0.0f;
            }
        }
        else
        if (duration > 0.0f)
        {
            // Counted in real time, since the scaled delta is divided back by timeScale.
            duration -= Time.deltaTime / Time.timeScale;
        }
        else
        if (fadeOut > 0.0f)
        {
            Time.timeScale += (1.0f - timeScale / fadeOut) * (Time.deltaTime * Time.timeScale);

            // A fade-out not longer than the time scale would never rise, so it ends at once.
            if (Time.timeScale > 1.0f || fadeOut <= timeScale)
            {
                Time.timeScale = 1.0f;
                fadeOut = 0.0f;
            }
        }
        else
        {
            bulletTime = false;

            if (BulletTimeEnd != null)
            {
                BulletTimeEnd();
            }
        }

        if (bulletTime)
        {
            Time.fixedDeltaTime = fixedDeltaTime * Time.timeScale;

            if (BulletTimeWhile != null)
            {
                BulletTimeWhile();
            }
        }
    }
}
