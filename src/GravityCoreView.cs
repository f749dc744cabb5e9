/*
 * Drives the glowing core of the lottery screen: idle particles, the glow that grows while a cube
 * is held in it, and the burst that reveals the prize. Init must run first because it caches the
 * glow's shared material and resting scale. Restore resets the look for a hero or gift round.
 * StartEnterCube and StartExitCube ease the glow up or down, and Explosion ends the round. These
 * start with StopAllCoroutines, so only one glow animation runs at a time.
 */
using UnityEngine;
using System.Collections;
using Utils;


public class GravityCoreView : MonoBehaviour
{
    private const string NameMaterialTintColor = "_TintColor";
    private const string NameMaterialMainColor = "_MainColor";

    private const float MaxExplosionScaleGlow = 100;
    private const float EnterScaleGlow = 1.25f;

    

    public PokemonCubes pokemonCubes;
    public GameObject Glow;
    public GameObject Glow1;
    public GameObject Spiral;
    public GameObject PartsShell;
    public GameObject AmbientParts;
    public GameObject AmbientPartsBurst;

    public float TimeExplosion;
    public float TimeHide;

    public Color GlowColor;
    public Color ExplosionColor;
    public Color GlowColorEnter;
    public Color GlowGiftColor;
    public Color GlowGiftColorEnter;

    public Color BackFirstColor;
    public Color BackAfterColor;
    public Material BackMaterial;

    public GameObject playBtn;
    public GameObject backBtn;
    public GameObject okBtn;
    public GameObject heroName;
    public GameObject heroDesc;
    public GameObject coinsName;

    private Material glowMat;
    private Color tempGlowColor;
    private Vector3 minScale, enterCubeScale;

    private bool _isHeroSurprise;


    public void Init()
    {
        // This is the shared material, so tint changes reach every renderer that uses it.
        glowMat = Glow.GetComponent<MeshRenderer>().sharedMaterial;
        minScale = Glow.transform.localScale;
        // The glow at rest is minScale; with a cube held inside it grows to 1.25 times that.
        enterCubeScale = EnterScaleGlow * minScale;
    }

    public void Restore(bool isHeroSurprise)
    {
        _isHeroSurprise = isHeroSurprise;
        
        heroDesc.SetActive(false);
        BackMaterial.SetColor(NameMaterialMainColor, BackFirstColor);
        // Hero rounds tint with GlowColor and gift rounds with GlowGiftColor. The same choice is
        // repeated wherever the glow returns to rest.
        glowMat.SetColor(NameMaterialTintColor, !_isHeroSurprise ? GlowGiftColor : GlowColor);
        AmbientParts.GetComponent<ParticleSystem>().Play();
        AmbientPartsBurst.GetComponent<ParticleSystem>().Play();
        PartsShell.GetComponent<ParticleSystem>().Play();
        Glow.transform.localScale = minScale;

        // Explosion hides Glow1 and Spiral, so they have to be turned back on here for the next
        // round.
        Glow1.gameObject.SetActive(true);
        Spiral.gameObject.SetActive(true);
    }

    public void Explosion(GameObject surprise, PokemonCub pokemonCub)
    {
        // All particle systems are stopped and cleared so no old particles remain over the burst.
        AmbientPartsBurst.GetComponent<ParticleSystem>().Stop();
        PartsShell.GetComponent<ParticleSystem>().Stop();
        AmbientParts.GetComponent<ParticleSystem>().Stop();
        PartsShell.GetComponent<ParticleSystem>().Clear();
        AmbientParts.GetComponent<ParticleSystem>().Clear();
        AmbientPartsBurst.GetComponent<ParticleSystem>().Clear();
        Glow1.gameObject.SetActive(false);
        Spiral.gameObject.SetActive(false);

        StopAllCoroutines();
        StartCoroutine(GlowExplosion(surprise, pokemonCub));
    }

    IEnumerator GlowExplosion(GameObject surprise, PokemonCub pokemonCub)
    {
        // The glow grows from its resting scale to a uniform 100 along a sine ease-in, while its
        // tint moves toward ExplosionColor.
        Vector3 delta = Vector3.one * MaxExplosionScaleGlow - minScale;
        float step = 0;

        for(float i = 0; i <= TimeExplosion; i += Time.deltaTime)
        {
            step = Easing.EaseIn(i / TimeExplosion, EasingType.Sine);
            Glow.transform.localScale = minScale + delta * step;
            glowMat.SetColor(NameMaterialTintColor, Color.Lerp(!_isHeroSurprise ? GlowGiftColor : GlowColor, ExplosionColor, step));
            yield return null;
        }

        // Snaps to the exact end value, because the last frame of the loop usually stops short of
        // TimeExplosion.
        Glow.transform.localScale = Vector3.one * MaxExplosionScaleGlow;
        float alfha = GlowColor.a;
        tempGlowColor = ExplosionColor;

        BackMaterial.SetColor(NameMaterialMainColor, BackAfterColor);

        // Once the screen is covered, the prize object opens, and the chosen cube is passed to
        // pokemonCubes to switch off its physics.
        surprise.SetActive(true);
        surprise.GetComponent<Animator>().SetTrigger("Open");
        pokemonCubes.DisablePhysic(pokemonCub);

        for(float i = 0; i <= TimeHide; i += Time.deltaTime)
        {
            // Alpha fades from GlowColor's alpha down to 0 over TimeHide and is then set to
            // exactly 0.
            tempGlowColor.a = alfha - alfha * Easing.EaseOut(i / TimeHide, EasingType.Sine);
            glowMat.SetColor(NameMaterialTintColor, tempGlowColor);
            yield return null;
        }
        tempGlowColor.a = 0;
        glowMat.SetColor(NameMaterialTintColor, tempGlowColor);

        // Labels appear in stages: the coin amount after 2 s (gift rounds only), then the name
        // after a further 1.5 s. Hero rounds also get the description, the play and back buttons
        // and an ad; gift rounds get only the OK button.
        yield return new WaitForSeconds(2);

        if(!_isHeroSurprise)
            coinsName.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        heroName.SetActive(true);

        if(_isHeroSurprise)
        {
            heroDesc.SetActive(true);
            playBtn.SetActive(true);
            backBtn.SetActive(true);
            ShowAds();
        } 
        else 
            okBtn.SetActive(true);
        
    }

    public void StartEnterCube(float maxTime)
    {
        StopAllCoroutines();

        // This works out how far the glow has already grown so the animation carries on from
        // there. With minScale 1, target 1.25, current 1.125 and maxTime 2, oldStep is 0.5 and the
        // loop starts at time 1. Only the x axis is read, so the glow is assumed to scale evenly
        // on all axes.
        Vector3 delta = enterCubeScale - minScale;
        Vector3 subtrahend = enterCubeScale - Glow.transform.localScale;
        float oldStep = subtrahend.x / delta.x;
        float startTime = (maxTime - maxTime * oldStep);

        StartCoroutine(EnterCube(delta, maxTime, startTime));
    }

    IEnumerator EnterCube(Vector3 delta, float maxTime, float startTime)
    {
        for (float i = startTime; i <= maxTime; i += Time.deltaTime)
        {
            float step = Easing.EaseOut(i / maxTime, EasingType.Linear);
            Glow.transform.localScale = minScale + delta * step;
            if(_isHeroSurprise)
                glowMat.SetColor(NameMaterialTintColor, Color.Lerp(GlowColor, GlowColorEnter, step));
            else
                glowMat.SetColor(NameMaterialTintColor, Color.Lerp(GlowGiftColor, GlowGiftColorEnter, step));
            yield return null;
        }

        Glow.transform.localScale = enterCubeScale;
        glowMat.SetColor(NameMaterialTintColor, !_isHeroSurprise ? GlowGiftColorEnter : GlowColorEnter);
    }

    public void StartExitCube(float maxTime)
    {
        StopAllCoroutines();

        Vector3 delta = enterCubeScale - minScale;
        // This mirrors StartEnterCube: oldStep is the share of growth that is left. At full size
        // it is 1, so the shrink starts at time 0; at rest it is 0, so the loop starts at maxTime
        // and only snaps to rest.
        Vector3 subtrahend = Glow.transform.localScale - minScale;
        float oldStep = subtrahend.x / delta.x;
        float startTime = (maxTime - maxTime * oldStep);

        StartCoroutine(ExitCube(delta, maxTime, startTime));
    }

    IEnumerator ExitCube(Vector3 delta, float maxTime, float startTime)
    {
        for (float i = startTime; i <= maxTime; i += Time.deltaTime)
        {
            // The step counts down from 1 minus the start fraction, so scale and tint go back
            // toward rest.
            float step = Easing.EaseIn((1f - i / maxTime), EasingType.Linear);
            Glow.transform.localScale = minScale + delta * step;
            if (_isHeroSurprise)
                glowMat.SetColor(NameMaterialTintColor, Color.Lerp(GlowColor, GlowColorEnter, step));
            else
                glowMat.SetColor(NameMaterialTintColor, Color.Lerp(GlowGiftColor, GlowGiftColorEnter, step));

            yield return null;
        }
        Glow.transform.localScale = minScale;
        glowMat.SetColor(NameMaterialTintColor, !_isHeroSurprise ? GlowGiftColor : GlowColor);
    }

    public void ShowAds()
    {
        MyAdsManager.Instance.ShowAds(1);
    }
}
