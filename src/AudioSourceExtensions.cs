/*
 * Extension that gives an AudioSource a custom rolloff curve: full volume at minDistance, 0.35 a
 * quarter of the way to maxDistance and silence at maxDistance. It also turns doppler off and sets
 * a 60 degree spread.
 */
using UnityEngine;

public static class AudioSourceExtensions
{
	public static void RealisticRolloff(this AudioSource audioSource)
	{
		AnimationCurve customCurve = new AnimationCurve(
			new Keyframe(audioSource.minDistance, 1),
			new Keyframe(audioSource.minDistance + (audioSource.maxDistance - audioSource.minDistance) / 4, 0.35f),
			new Keyframe(audioSource.maxDistance, 0)
		);
		audioSource.rolloffMode = AudioRolloffMode.Custom;
		// Smooths only the middle key, the 0.35 point.
		customCurve.SmoothTangents(1, 0.025f);
		audioSource.SetCustomCurve(AudioSourceCurveType.CustomRolloff, customCurve);
		audioSource.dopplerLevel = 0.0f;
		audioSource.spread = 60.0f;
	}
}
