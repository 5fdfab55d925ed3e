/*
 * Loads each track from Resources under Sound/BGM by its enum name into the object's one
 * AudioSource, which Awake sets to loop.
 */
using UnityEngine;

/// <summary>
/// 背景音樂：一首一首循環播放，同一首再次要求時繼續播放不重來
/// </summary>
public class AudioManager : MonoBehaviour 
{
	public enum BGM { BGM_Lobby, BGM_Game01, BGM_Game01_BonusGame }

	private AudioSource audioSource;
	private BGM nowBGM;

	void Awake()
	{
		audioSource = gameObject.GetComponent<AudioSource>();
		audioSource.loop = true;
	}

	public void Play_BGM(BGM _bgm)
	{
		// A stopped source replays even the same track from its start.
		if(audioSource.isPlaying && nowBGM == _bgm)
		{
			return;
		}
		nowBGM = _bgm;
		audioSource.clip = Resources.Load<AudioClip>("Sound/BGM/" + _bgm);
		audioSource.Play();
	}

	public void SetBGMMute(bool isMute)
	{
		audioSource.mute = isMute;
	}
}
