/*
 * Runs the portal where a cube is dropped to open a lottery prize. Init caches the sun light's
 * intensity and resets effects, and Restore prepares each new round. Trigger callbacks decide when
 * a cube is taken in: a dragged cube has to stay inside for TIME_ENTER_CUBE seconds, while a cube
 * that is not dragged is taken at once. The MoveToCore coroutine then flies the cube to
 * finishPosition and reveals either the hero or the coin surprise. Close plays the closing
 * animations and then hides the given root.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Utility;
using CircularGravityForce;

public class PokemonOpen : MonoBehaviour
{
    /// <summary>
    /// Seconds a dragged cube must stay inside the trigger before it is taken in.
    /// </summary>
    private const float TIME_ENTER_CUBE = 0.5f;

	// Colors
	public Light sunPortal;
    public Color SunColorFirst;
    /// <summary>
    /// The Gift colours are used when the round is a coin surprise, and the others when it is a
    /// hero surprise.
    /// </summary>
    public Color SunColorEnter;
    public Color SunGiftColorFirst;
    public Color SunGiftColorEnter;
    [Range(0f, 8f)]
    public float SunEnterPower = 1.2f;

    /// <summary>
    /// Cached by Init and restored after each entry or opening, so Init must run before Restore.
    /// </summary>
    private float sunIntensity;
    public GravityCoreView gravityCoreView;

    public GameObject samsara;
    public GameObject surpriseHero;
    public GameObject surpriseCoins;

    public DragRigidbody jointDrag;
    public CircularGravity explosion;
    public ParticleSystem partsExplosion;
    public GameObject help;

    public Transform finishPosition;
    public float moveSpeed;
    public float rotateSpeed;

    private Collider enterCube;
    private bool _isCubeStartedEnter = false;
    private bool _isOpen = false;
    public bool isOpen { get { return _isOpen; } }
    private bool _isHeroSurprise;
    /// <summary>
    /// Blocks all trigger handling from the moment a cube starts moving to the core until the next
    /// Restore.
    /// </summary>
    private bool isStartMove;
    private float _timeCubeEnter;


    public void Init()
    {
        isStartMove = false;
        _isOpen = false;
        _isCubeStartedEnter = false;

        partsExplosion.playOnAwake = false;
        partsExplosion.Stop();
        partsExplosion.Clear();
        explosion.enabled = false;


        surpriseHero.SetActive(false);
        surpriseCoins.SetActive(false);
        sunIntensity = sunPortal.intensity;
    }

    public void Restore(bool isHeroSurprise)
    {
        _isCubeStartedEnter = false;
        isStartMove = false;
        _isHeroSurprise = isHeroSurprise;
        _isOpen = false;

        // Stops any MoveToCore or CloseAnimation still running from the previous round.
        StopAllCoroutines();

        explosion.enabled = false;

        jointDrag.DisableDrag();
        jointDrag.enabled = true;

        surpriseHero.SetActive(false);
        surpriseCoins.SetActive(false);
        sunPortal.color = _isHeroSurprise == false ? SunGiftColorFirst : SunColorFirst;
        sunPortal.intensity = sunIntensity;
    }


    private void OnTriggerEnter(Collider cubCollider)
    {
        if (isStartMove)
            return;
        
        if (isDragCube(cubCollider))
        {
            _isCubeStartedEnter = true;
            _timeCubeEnter = 0f;
            gravityCoreView.StartEnterCube(TIME_ENTER_CUBE);
            sunPortal.intensity = SunEnterPower;
            sunPortal.color = _isHeroSurprise == false ? SunGiftColorEnter : SunColorEnter;
            
            enterCube = cubCollider;
        }
        else
            StartMoveToCore(cubCollider);
    }

    private void OnTriggerStay(Collider cubCollider)
    {
        if (isStartMove)
            return;

        if (isDragCube(cubCollider))
        {
            if (_isCubeStartedEnter)
            {
                // Time is added on every stay callback. With 0.5 s needed and a 0.02 s step, the
                // cube is taken on the 26th callback, once the total exceeds 0.5.
                _timeCubeEnter+= Time.deltaTime;
                if (_timeCubeEnter > TIME_ENTER_CUBE)
                    StartMoveToCore(cubCollider);
            }
            else
                OnTriggerEnter(cubCollider);
        }
        else
        {
            // If the entry timer is running and a collider that is not the dragged body stays in
            // the zone, such as a cube just released, it is pulled in at once.
            if (_isCubeStartedEnter)
            {
                _isCubeStartedEnter = false;
                StartMoveToCore(cubCollider);
            }
        }


    }

    private void OnTriggerExit(Collider cubCollider)
    {
        // Only the cube that started a dragged entry undoes the glow when it leaves.
        if (enterCube != cubCollider)
            return;

        _isCubeStartedEnter = false;
        gravityCoreView.StartExitCube(TIME_ENTER_CUBE);
        sunPortal.intensity = sunIntensity;
        sunPortal.color = _isHeroSurprise == false ? SunGiftColorFirst : SunColorFirst;
    }

    private bool isDragCube(Collider cubCollider)
    {
        return jointDrag.IsDrag && jointDrag.Body == cubCollider.GetComponent<Rigidbody>();
    }

    private void StartMoveToCore(Collider other)
    {
        isStartMove = true;
        jointDrag.DisableDrag();
        jointDrag.enabled = false;

        Rigidbody body = other.GetComponent<Rigidbody>();
        // Becoming kinematic lets MoveToCore drive the body with MovePosition without physics
        // pushing it away.
        body.isKinematic = true;
        _isOpen = true;
        StartCoroutine(MoveToCore(body));
        if (help.activeSelf)
            help.SetActive(false);
    }

    private IEnumerator MoveToCore(Rigidbody body)
    {

        
        // Direction and speed are fixed at the start; the cube is not steered again.
        Vector3 velocity = (finishPosition.position - body.position).normalized * moveSpeed;
        // The random rotation is scaled and then applied once each frame, so the spin rate depends
        // on the frame rate.
        Quaternion rotateVelo = Quaternion.Euler(Random.rotation.eulerAngles * rotateSpeed);

        // The flight ends when the cube's z passes the finish z, so this only ends if
        // finishPosition lies ahead on positive z.
        while (finishPosition.position.z > body.position.z)
        {
            body.MoveRotation(body.rotation * rotateVelo);
            body.MovePosition(body.position + velocity * Time.deltaTime);
            yield return null;
        }

        PokemonCub cub = body.gameObject.GetComponent<PokemonCub>();
        body.gameObject.SetActive(false);

        samsara.gameObject.SetActive(false);
        explosion.enabled = true;

        sunPortal.intensity = sunIntensity;
        sunPortal.color = _isHeroSurprise == false ? SunGiftColorFirst : SunColorFirst;

        if (_isHeroSurprise)
        {
            gravityCoreView.Explosion(surpriseHero, cub);
            AudioManager.Instance.Sounds.LotteryFinishHero.Play(false);
        }
        else
        {
            gravityCoreView.Explosion(surpriseCoins, cub);
            AudioManager.Instance.Sounds.LotteryFinishCoins.Play(false);
        }


        partsExplosion.Play();
    }

    public void Close(GameObject root)
    {
        StartCoroutine(CloseAnimation(root));
    }

    private IEnumerator CloseAnimation(GameObject root)
    {
        surpriseHero.GetComponent<Animator>().SetTrigger("Close");
        surpriseCoins.GetComponent<Animator>().SetTrigger("Close");
        

        // Waiting two frames gives the Close triggers a chance to reach the animators before the
        // root is deactivated.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        root.SetActive(false);
    }
}
