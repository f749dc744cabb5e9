// Part of the player: the World scene's audio: AudioManager with its SoundsController (one Sound a child,
// the hero sets under HeroSound) and its MusicController (the three tracks), silent clips for sounds.
using UnityEngine;

public static partial class WorldScene
{
	/// <summary>
	/// The hero that brings its own music (its idle sound loops in place of the run loop).
	/// </summary>
	public const int HeroWithOwnMusic = 10;

	public static void BuildAudio()
	{
		Audio = Kit.Make<AudioManager>("AudioManager");
		SoundsController sounds = Kit.Make<SoundsController>("Sounds", Audio.transform);
		HeroSound hero = Kit.Make<HeroSound>("Hero", sounds.transform);
		sounds.Hero = hero;
		foreach (System.Reflection.FieldInfo field in typeof(SoundsController).GetFields())
			if (field.FieldType == typeof(Sound))
				field.SetValue(sounds, MakeSound(field.Name, sounds.transform));
		hero.Heroes = new HeroSound.HeroSoundSet[HeroCount];
		for (int i = 0; i < HeroCount; i++)
		{
			string name = HeroName(i);
			hero.Heroes[i] = new HeroSound.HeroSoundSet
			{
				HeroName = name,
				WithoutMusic = i == HeroWithOwnMusic,
				Hit = MakeSound(name + " Hit", hero.transform),
				Idle = MakeSound(name + " Idle", hero.transform, i == HeroWithOwnMusic, 8f),
				IdleVar = MakeSound(name + " IdleVar", hero.transform)
			};
		}
		MusicController music = Kit.Make<MusicController>("Music", Audio.transform);
		music.MenuLoop = MakeSound("MenuLoop", music.transform, true, 30f);
		music.MainLoop = MakeSound("MainLoop", music.transform, true, 30f);
		music.Dead = MakeSound("Dead", music.transform, false, 3f);
		Audio.Sounds = sounds;
		Audio.Music = music;
	}

	/// <summary>
	/// A Sound with its AudioSource and one silent clip.
	/// </summary>
	private static Sound MakeSound(string name, Transform parent, bool loop = false, float length = 0.5f)
	{
		GameObject go = Kit.Make(name, parent, typeof(AudioSource), typeof(Sound));
		AudioSource source = go.GetComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = loop;
		Sound sound = go.GetComponent<Sound>();
		sound.Sounds = new[] { Kit.Clip(name, length) };
		return sound;
	}
}
