/*
 * Plays sound effects through the AudioSource on this GameObject, which Awake fetches; each call
 * loads the clip by its enum name, looped clips become the source's own clip, and one-shots play
 * over it.
 */
using UnityEngine;

/// <summary>
/// 音效：播一次或循環播放，SE_None 不播
/// </summary>
public class SoundManager : MonoBehaviour 
{
	public enum SE { SE_None, SE_Lobby_Click, SE_Lobby_Back, SE_Game01_StartRun, SE_Game01_WinLink, SE_Game01_WinMoney, SE_Game01_BigWinMoney, SE_Game01_GetBonus }

	private AudioSource audioSource;

	void Awake()
	{
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	public void Play_SE(SE _se, bool isLoop)
	{
		if(_se == SE.SE_None)
		{
			return;
		}
		// The enum name forms the resource path: SE_Lobby_Click loads Sound/SE/SE_Lobby_Click.
		AudioClip clip = Resources.Load<AudioClip>("Sound/SE/" + _se);
		if(isLoop)
		{
			// 循環音效佔用音源，Stop_SE 停止
			audioSource.clip = clip;
			audioSource.loop = true;
			audioSource.Play();
		}
		else
		{
			audioSource.PlayOneShot(clip);
		}
	}

	public void Stop_SE()
	{
		audioSource.Stop();
	}

	public void SetSEMute(bool isMute)
	{
		audioSource.mute = isMute;
	}
}
