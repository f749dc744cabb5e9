/*
 * Mirrors the bullet count in a row of child icons. Init caches each child's Image and BulletIcon
 * by index and subscribes to OnChangeCountBullets. On each count, children below the count show
 * the full sprite and the rest show the empty sprite. Only the last full icon blinks.
 */
using UnityEngine;

public class BulletFullCounter : LifeCycleContainer
{
    
    public Sprite HaveBullet;
    public Sprite EmptyBullet;

    private RectTransform _rectTrans;
    private UnityEngine.UI.Image[] _bulletsImage;
    private BulletIcon[] _bulletIcons;
   
    private int _maxBullets;

    public override void Init()
    {
        base.Init();
        Messenger.AddListener<int>(GameEvents.OnChangeCountBullets, OnChangeCountBullets);
        _rectTrans = GetComponent<RectTransform>();
        // The number of children sets the maximum, and every child needs both an Image and a
        // BulletIcon.
        _maxBullets = _rectTrans.childCount;
        _bulletsImage = new UnityEngine.UI.Image[_maxBullets];
        _bulletIcons = new BulletIcon[_maxBullets];
        for(var i = 0; i < _maxBullets; i++) {
            _bulletIcons[i] = _rectTrans.GetChild(i).gameObject.GetComponent<BulletIcon>();
            _bulletsImage[i] = _rectTrans.GetChild(i).gameObject.GetComponent<UnityEngine.UI.Image>();
        }
     
    }

    private void OnChangeCountBullets(int count) {
        var i = 0;
        for (i = 0; i < _maxBullets; i++) 
        {
            if (i < count)
            {
                // The sprite is only reassigned when it differs from the one already shown.
                if (_bulletsImage[i].sprite != HaveBullet)
                    _bulletsImage[i].sprite = HaveBullet;
            } else
                if (_bulletsImage[i].sprite != EmptyBullet)
                    _bulletsImage[i].sprite = EmptyBullet;
         
            _bulletIcons[i].DisableBlink();
        }

        // Example: count 3 fills icons 0 to 2 and clears blinking on all icons, then icon 2
        // blinks; count 0 gives -1, so no icon blinks.
        i = count - 1;
        if (i >= 0)
        {
            _bulletIcons[i].Blink();
        }
    }

    public override void WhenShowScreen()
    {
        
    }

    public override void WhenCloseScreen()
    {
        
    }
}
