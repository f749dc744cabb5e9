/*
 * Help icon that blinks again, holding for ReminderWaitTime, whenever the bullet count rises above
 * the previous count.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class FireIcon : HelpIcon
{
    public float ReminderWaitTime;

    private int _lastCountBullets;

    public override void Init()
    {
        base.Init();
        Messenger.AddListener<int>(GameEvents.OnChangeCountBullets, OnChangeCountBullets);
    }

    public override void WhenShowScreen()
    {
        base.WhenShowScreen();
        // Resetting to zero makes the first positive count after showing the screen trigger a
        // blink.
        _lastCountBullets = 0;
    }

    private void OnChangeCountBullets(int bullets) {
        if (bullets > _lastCountBullets)
            Blink(ReminderWaitTime);
        _lastCountBullets = bullets;
    }
}
