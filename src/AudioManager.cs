/*
 * Holds one AudioSource and a set of clips assigned in the Inspector, grouped by theme; callers
 * reach it through the Singleton base and pass one of these public clips to Play.
 */
using UnityEngine;

public class AudioManager : Singleton<AudioManager>
{
	[SerializeField]
	private AudioSource source;
	#region VARIOUS
	public AudioClip littleFart;
	public AudioClip mediumFart;
	public AudioClip bigFart;
	public AudioClip alarm;
	public AudioClip blink;
	#endregion
	#region DRINK AND FOOD
	#region EAT
	public AudioClip eat;
	public AudioClip drink;
	public AudioClip tchin;
	#endregion
	#region HEARTHBEAT AND BREAH
	public AudioClip heart;
	public AudioClip inspire;
	public AudioClip exhale;
	#endregion
	#region CHEW AND SPIT
	public AudioClip chew;
	public AudioClip spit;
	public AudioClip spitFood;
	public AudioClip spitDrink;
	public AudioClip kick;
	#endregion
	#endregion
	#region NOTES
	public AudioClip noteDo;
	public AudioClip noteRe;
	public AudioClip noteMi;
	public AudioClip noteFa;
	public AudioClip noteSol;
	public AudioClip noteLa;
	public AudioClip noteSi;
	#endregion
	#region GLASS INTERACT
	public AudioClip no;
	public AudioClip yes;
	public AudioClip slash;
	public AudioClip laser;
	#endregion
	public void Play(AudioClip clip)
	{
		// PlayOneShot lets clips overlap on the one source instead of cutting off whatever is
		// already playing.
		source.PlayOneShot(clip);
	}
}
