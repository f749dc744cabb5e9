/*
 * A single reusable light flash. StartExplosion moves the light, activates it and restarts the
 * fade. The fade lowers intensity from MaxIntensity toward zero over TimeOut seconds along an
 * ease-out curve, then deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class LightExplosion : MonoBehaviour
{
    public static Color ColorGeneral = new Color(2, 1, 1);
    public static Color ColorSnow = new Color(2, 2, 2);

    public float MaxIntensity = 0f;
    public float TimeOut = 0f;

    private Light _light;

    public void Init()
    {
        _light = GetComponent<Light>();
        gameObject.SetActive(false);
    }

    public void Setup(Color color)
    {
        _light.color = color;
    }

    public void StartExplosion(Vector3 newPosition)
    {
        transform.position = newPosition; 
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // Stops a flash that is still fading, so the new one starts at full intensity.
        StopAllCoroutines();
        StartCoroutine(Explosion());
    }

    private IEnumerator Explosion()
    {
        _light.intensity = MaxIntensity;
        for (var i = 0f; i <= TimeOut; i += Time.deltaTime)
        {
            // i / TimeOut runs from 0 toward 1; intensity is MaxIntensity times one minus the
            // eased value.
            _light.intensity = MaxIntensity - (MaxIntensity * Utils.Easing.EaseOut(i / TimeOut, Utils.EasingType.Sine));
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
