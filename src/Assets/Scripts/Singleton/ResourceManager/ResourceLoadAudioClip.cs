/*
 * Audio load result; the clip is null when LoadCompleted is false.
 */
using UnityEngine;


public class ResourceLoadAudioClip
{
	public bool		LoadCompleted;
	public AudioClip LoadAudioClip;
}
