using UnityEngine;

/// <summary>
/// The game's sounds: one-shot effects, and a particle sound that loops while an item is dragged.
/// </summary>
public class SettingsManager : MonoBehaviour
{
	public AudioSource effectSrc, particleSrc;
	public AudioClip revealClip, dropClip, btnClickClip, levelFinishClip;
	public AudioClip[] particleClips;

	public void RevealSnd()
	{
		effectSrc.PlayOneShot(revealClip);
	}

	public void DropSnd()
	{
		effectSrc.PlayOneShot(dropClip);
	}

	public void BtnClickSnd()
	{
		effectSrc.PlayOneShot(btnClickClip);
	}

	public void LevelFinishSnd()
	{
		effectSrc.PlayOneShot(levelFinishClip);
	}

	public void PlayParticleSnd(int n)
	{
		particleSrc.clip = particleClips[n];
		particleSrc.loop = true;
		particleSrc.Play();
	}

	public void StopSounds()
	{
		particleSrc.Stop();
	}
}
