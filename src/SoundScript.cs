/*
 * Copies the clips of the AudioSource components on the scene object named Sounds into static
 * fields at Start, so other scripts can play each sound by field name.
 */
using UnityEngine;

public class SoundScript : MonoBehaviour {

	public static GameObject soundObject;
	private AudioSource[] audios;
	public static AudioClip wood, metal, brick, stair, wall, doorslam, doorslam_low, crunch, boost, game_mainsound, mine_explosion, rat_death;

	// Use this for initialization
	void Start () {

		soundObject = GameObject.Find ("Sounds");
		// Clips are taken by component position, so the order of sources on that object decides
		// which sound each field holds.
		audios = soundObject.GetComponents<AudioSource> ();
			
		doorslam = audios[0].clip;

		doorslam_low = audios[1].clip;

		wood = audios[2].clip;
			
		metal = audios[3].clip;

		brick = audios[4].clip;

		stair = audios[5].clip;

		wall = audios[6].clip;
				
		crunch = audios[7].clip;

		game_mainsound = audios[8].clip;

		boost = audios[9].clip;

		mine_explosion = audios[10].clip;

		rat_death = audios [11].clip;
	}

	// Update is called once per frame
	void Update () {

	}
}
