/*
 * Keeps scene-wide match state: at start it collects both players' playerscript and each
 * City-tagged object's destructible, draws the two scores on every GUI pass, reloads the scene on
 * Escape, and gives looters a shared grunt throttle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class gamecontroller : MonoBehaviour
{
	public enum gamestate {menu, running, paused, over};

	public float chaos;

	public float minGruntFrequency = 0.5f;

	public GameObject copPrefab;
	public GameObject playerPrefab;

	private soundbank sounds;
	private gamestate state;
	private AudioSource audioSource;

	/// <summary>
	/// Starts at zero, so with the 0.5 s default the first grunt is allowed once Time.time passes
	/// 0.5.
	/// </summary>
	private float lastGruntTime;

	// Use this for initialization
	void Start ()
	{
		p1 = GameObject.Find("player1").GetComponent<playerscript>();
		p2 = GameObject.Find("player2").GetComponent<playerscript>();

		GameObject[] cityObjects = GameObject.FindGameObjectsWithTag("City");

		city = new destructible[cityObjects.Length];
		for (int i = 0; i < cityObjects.Length; i++)
		{
			city[i] = cityObjects[i].GetComponent<destructible>();
		}

		state = gamestate.menu;
		sounds = GameObject.Find("soundbank").GetComponent<soundbank>();
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			int currentScene = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene(currentScene);
		}
	}

	public void IncreaseChaos(float chaos)
	{
		this.chaos += chaos;
	}

	public void PlayFire()
	{
		// Any clip already playing on this source blocks the crackle, not only an earlier crackle.
		if (!audioSource.isPlaying)
		{
			audioSource.clip = sounds.GetSound("firecrackle");
			audioSource.Play();
		}
	}

	public bool PlayGrunt()
	{
		// After a grunt at 3.0 s, a call at 3.2 s returns false and one at 3.6 s returns true and
		// moves the mark; callers play the clip themselves.
		if (Time.time > lastGruntTime + minGruntFrequency)
		{
			lastGruntTime = Time.time;
			return true;
		}
		return false;
	}

	private destructible[] city;
	
	private void ResetCity()
	{
		for (int i = 0; i < city.Length; i++)
		{
			city[i].Reset();
		}
	}
	
	public void OnGUI()
	{
		GUI.Label(new Rect(10, 10, 100, 20), "P1 score: " + p1.points);
		GUI.Label(new Rect(10, 50, 100, 20), "P2 score: " + p2.points);
	}
	
	private playerscript p1;
	private playerscript p2;
}
