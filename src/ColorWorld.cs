/*
 * Keeps the colors of five world materials in step with a list of color themes. `Init` hands the
 * spike materials to `Cube3D`, copies the inspector array into a working list and subscribes to
 * road-count changes. `Setup` then reorders that list and applies the first theme allowed for the
 * current hero at once. Each later road-count event moves to the next allowed theme and starts a
 * coroutine that fades every color over `TransitionCountTicks` frames. `Init` must run before
 * `Setup`, because `Setup` reorders the list that `Init` builds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ColorWorld : MonoBehaviour
{
	private const string MainColor = "_MainColor";

	public int ElementScheme;

	/// <summary>
	/// This is an index into `_colorsScheme`, not into `ColorsScheme`.
	/// </summary>
	private int _currentScheme;

	public Material cubMaterial;
	public Material spikeMaterialNormal;
	public Material spikeMaterialGlow;
	public Material backgroundMaterial;
	public Material particlesBackMaterial;

	/// <summary>
	/// This is the number of fade steps. The fade takes `TransitionCountTicks` + 1 frames, since
	/// both ends are drawn.
	/// </summary>
	public int TransitionCountTicks;

	public HeroesCollection heroes;

	public ColorWorldInfo[] ColorsScheme;
	/// <summary>
	/// This working copy is reordered by `Setup`, so the inspector array keeps its order.
	/// </summary>
	private List<ColorWorldInfo> _colorsScheme;

	public void Init()
	{
		Cube3D.MaterialNormal = spikeMaterialNormal;
		Cube3D.MaterialGlow = spikeMaterialGlow;

		_colorsScheme = new List<ColorWorldInfo>(ColorsScheme.Length);
		for (int i = 0; i < ColorsScheme.Length; i++)
		{
			_colorsScheme.Add(ColorsScheme[i]);
		}

		Messenger.AddListener<int>(GameEvents.OnChangeCountRoads, NextColorScheme);
	}

	public IEnumerator Setup()
	{
		_colorsScheme.Shuffle();

		// Passing -1 as the old index lets index 0 be chosen, unless the hero is excluded from
		// that theme.
		_currentScheme = CheckColorIfIgnoreHero(0, -1);
		SetColorsToWorld(_currentScheme);

		yield return null;
	}

	public void Dispose()
	{
	}

	private void NextColorScheme(int countRoad)
	{
		int oldColor = _currentScheme;
		// The index wraps to 0 past the end, so themes cycle in shuffled order.
		int newColor = _currentScheme + 1;

		if (newColor >= ColorsScheme.Length)
		{
			newColor = 0;
		}
		_currentScheme = CheckColorIfIgnoreHero(newColor, oldColor);
		StartCoroutine(ChangeColors(oldColor, _currentScheme));
	}

	/// <summary>
	/// Walks forward with wraparound until it finds a theme that differs from `oldColor` and
	/// doesn't list the hero in `IgnoreHeroesID`. For example, with four themes, old 3 and new 0,
	/// where theme 0 ignores the hero, the result is 1. At least one theme other than `oldColor`
	/// must accept the hero, or the loop never ends.
	/// </summary>
	private int CheckColorIfIgnoreHero(int newColor, int oldColor)
	{
		int indexHero = heroes.IndexHero;
		while (true)
		{
			if (newColor != oldColor)
			{
				if (Array.IndexOf(_colorsScheme[newColor].IgnoreHeroesID, indexHero) == -1)
				{
					break;
				}
			}
			newColor++;
			if (newColor >= ColorsScheme.Length)
			{
				newColor = 0;
			}
		}
		return newColor;
	}

	private IEnumerator ChangeColors(int oldColor, int newColor)
	{
		// Both end colors are read once, before the loop, so each frame only blends fixed values.
		Color oldCub = _colorsScheme[oldColor].Cub;
		Color oldSpike = _colorsScheme[oldColor].Spike;
		Color oldSpikeBlink = _colorsScheme[oldColor].BlinkSpike;
		Color oldBackground = _colorsScheme[oldColor].Background;
		Color oldParticlesBack = _colorsScheme[oldColor].ParticlesBack;

		Color newCub = _colorsScheme[newColor].Cub;
		Color newSpike = _colorsScheme[newColor].Spike;
		Color newSpikeBlink = _colorsScheme[newColor].BlinkSpike;
		Color newBackground = _colorsScheme[newColor].Background;
		Color newParticlesBack = _colorsScheme[newColor].ParticlesBack;

		float currenTransitionTick = 0;

		// `i` is a float, so the division is not integer division. With 4 ticks, t runs 0, .25,
		// .5, .75, 1, and the fade lands exactly on the new theme.
		for (float i = 0; i <= TransitionCountTicks; i++)
		{
			currenTransitionTick = i /TransitionCountTicks;

			cubMaterial.SetColor(MainColor, Color.Lerp(oldCub, newCub, currenTransitionTick));
			spikeMaterialNormal.SetColor(MainColor, Color.Lerp(oldSpike, newSpike, currenTransitionTick));
			// The glow material gets the same base spike color as the normal one, plus its own
			// blink color.
			spikeMaterialGlow.SetColor(MainColor, Color.Lerp(oldSpike, newSpike, currenTransitionTick));
			spikeMaterialGlow.SetColor("_BlinkColor", Color.Lerp(oldSpikeBlink, newSpikeBlink, currenTransitionTick));
			backgroundMaterial.SetColor(MainColor, Color.Lerp(oldBackground, newBackground, currenTransitionTick));
			particlesBackMaterial.SetColor(MainColor, Color.Lerp(oldParticlesBack, newParticlesBack, currenTransitionTick));
			yield return null;
		}
	}

	/// <summary>
	/// Sets the colors at once, with no fade. It is used for the first theme in `Setup`.
	/// </summary>
	private void SetColorsToWorld(int currentScheme)
	{
		cubMaterial.SetColor(MainColor, _colorsScheme[currentScheme].Cub);
		spikeMaterialNormal.SetColor(MainColor, _colorsScheme[currentScheme].Spike);
		spikeMaterialGlow.SetColor(MainColor, _colorsScheme[currentScheme].Spike);
		spikeMaterialGlow.SetColor("_BlinkColor", _colorsScheme[currentScheme].BlinkSpike);
		backgroundMaterial.SetColor(MainColor, _colorsScheme[currentScheme].Background);
		particlesBackMaterial.SetColor(MainColor, _colorsScheme[currentScheme].ParticlesBack);
	}

	/// <summary>
	/// Reads the inspector array by index, not the shuffled list, so an index here means the order
	/// as authored. Indexes past the end do nothing.
	/// </summary>
	public void SetColorToWorldEditor(int currentScheme)
	{
		if (currentScheme >= ColorsScheme.Length) return;
		cubMaterial.SetColor(MainColor, ColorsScheme[currentScheme].Cub);
		spikeMaterialNormal.SetColor(MainColor, ColorsScheme[currentScheme].Spike);
		spikeMaterialGlow.SetColor(MainColor, ColorsScheme[currentScheme].Spike);
		spikeMaterialGlow.SetColor("_BlinkColor", ColorsScheme[currentScheme].BlinkSpike);
		backgroundMaterial.SetColor(MainColor, ColorsScheme[currentScheme].Background);
		particlesBackMaterial.SetColor(MainColor, ColorsScheme[currentScheme].ParticlesBack);
	}
}

[Serializable]
public class ColorWorldInfo
{
    /// <summary>
    /// Hero indexes, matched against `heroes.IndexHero`, for which this theme is skipped.
    /// </summary>
    public int[] IgnoreHeroesID;

	/// <summary>
	/// All colors default to white until they are set in the inspector.
	/// </summary>
	public Color Cub = Color.white;
	public Color Spike = Color.white;
	public Color BlinkSpike = Color.white;
	public Color Background = Color.white;
	public Color ParticlesBack = Color.white;
}
