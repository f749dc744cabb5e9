/*
 * Runs a timed shield around the hero that grows in, lasts a given time and then explodes. Begin
 * starts or refreshes the UpdateShield coroutine. When the time runs out, the view hides and the
 * collider turns on, and cubes it touches are blown away until the explosion delay passes. Setup
 * then resets everything and "ShieldFinish" is broadcast. Init must run first to cache the
 * animator, the start scale and the delay.
 */
using System.Collections;
using UnityEngine;

public class HeroShield : MonoBehaviour
{
    public float TimeExplosion = 1;
    public GameObject ShieldExplosioneView;
    public Collider ColliderShield;
    public GameObject ShieldView;
    public float MultiScaleBegin = 1.3f;

    private Animator _animator;
    private bool _isFinishing;
    private bool _isEnable;
    private float _time;

    private Vector3 _startViewScale;
    private Vector3 _minViewScale;
    private WaitForSeconds wait;
    private static string Explosion = "Explosion";

    public void Init()
    {
        ColliderShield.enabled = false;
        _animator = gameObject.GetComponent<Animator>();

        // The delay is fixed here, so later changes to TimeExplosion alter only the shake length
        // that is broadcast, not the wait.
        wait = new WaitForSeconds(TimeExplosion);
        _startViewScale = ShieldView.transform.localScale;
        _minViewScale = new Vector3(0.1f, 0.1f, 0.1f);

        ShieldExplosioneView.SetActive(false);
    }

    public void Setup()
    {
        _isEnable = false;
        _isFinishing = false;
        ShieldView.SetActive(false);
        ColliderShield.enabled = false;
        ShieldExplosioneView.SetActive(false);
    }

    public void Dispose()
    {
        StopAllCoroutines();
        Setup();
    }

    public void Begin(float durationShield)
    {
        // Stopping coroutines first also cancels a pending explosion reset, so a new Begin during
        // the explosion restarts the shield.
        StopAllCoroutines();
        _time = durationShield;

        // An active shield only gets its timer replaced; its scale is left as it is.
        if (_isEnable && !_isFinishing)
        {
            StartCoroutine(UpdateShield());
            return;
        }

        _isFinishing = false;
        ColliderShield.enabled = false;
        ShieldExplosioneView.SetActive(false);

        ShieldView.transform.localScale = _minViewScale;
        ShieldView.SetActive(true);

        _isEnable = true;
        StartCoroutine(UpdateShield());
    }

    private IEnumerator UpdateShield()
    {
        // Grows geometrically each frame: from 0.1 with the factor 1.3 toward a start scale of 1,
        // nine frames pass before x reaches 1.
        while (ShieldView.transform.localScale.x < _startViewScale.x)
        {
            ShieldView.transform.localScale *= MultiScaleBegin;
            yield return null;
        }
        ShieldView.transform.localScale = _startViewScale;

        while (_time > 0)
        {
            _time -= Time.deltaTime;
            yield return null;
        }

        // Marks the explosion phase, so a Begin in this window starts a fresh shield instead of
        // refreshing this one.
        _isFinishing = true;
        ShieldView.SetActive(false);
        Messenger.Broadcast("ShakeCamera", TimeExplosion);
        AudioManager.Instance.Sounds.ShieldEnd.Play(false);
        transform.localPosition = ShieldView.transform.position;
        ColliderShield.enabled = true;
        ShieldExplosioneView.SetActive(true);
        _animator.SetTrigger(Explosion);

        yield return wait;
        Setup();
        Messenger.Broadcast("ShieldFinish");
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
        // Only fires while the collider is enabled during the explosion; cubes behind the shield
        // in x are ignored.
        if (otherCollider.tag == "Cube3D")
        {
            if (otherCollider.transform.position.x >= transform.position.x)
            {
                otherCollider.gameObject.GetComponent<Cube3D>().ShieldExplosion(transform.position);
            }
        }
    }
}
