/*
 * Maps a category string to an AudioClip: list categories return a random entry, single-clip
 * categories return their own field, and any unrecognised name falls back to oofSound. Other
 * scripts find this component by the object name "soundbank" and call GetSound before each
 * playback.
 */
using System.Collections.Generic;
using UnityEngine;

public class soundbank : MonoBehaviour
{
    public AudioClip hahSound;
    public AudioClip oofSound;
    public AudioClip firecrackleSound;
    public AudioClip sirenSound;

    public List<AudioClip> hitSounds = new List<AudioClip>();
    public List<AudioClip> gruntSounds = new List<AudioClip>();
    public List<AudioClip> mumbleSounds = new List<AudioClip>();
    public List<AudioClip> crumbleSounds = new List<AudioClip>();
    public List<AudioClip> coinSounds = new List<AudioClip>();
    public List<AudioClip> huhSounds = new List<AudioClip>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Matching is case-sensitive, so "Hit" returns oofSound; a null category throws a
    /// NullReferenceException at the first Equals.
    /// </summary>
    public AudioClip GetSound(string category)
    {
        if (category.Equals("hit"))
        {
            // The integer Range excludes the max, giving 0 to Count-1; an empty list yields 0 and
            // the indexer throws.
            return hitSounds[Random.Range(0, hitSounds.Count)];
        }

        if (category.Equals("grunt"))
        {
            return gruntSounds[Random.Range(0, gruntSounds.Count)];
        }

        if (category.Equals("mumble"))
        {
            return mumbleSounds[Random.Range(0, mumbleSounds.Count)];
        }

        if (category.Equals("crumble"))
        {
            return crumbleSounds[Random.Range(0, crumbleSounds.Count)];
        }

        if (category.Equals("coin"))
        {
            return coinSounds[Random.Range(0, coinSounds.Count)];
        }

        if (category.Equals("huh"))
        {
            return huhSounds[Random.Range(0, huhSounds.Count)];
        }

        if (category.Equals("hah"))
        {
            return hahSound;
        }

        if (category.Equals("firecrackle"))
        {
            return firecrackleSound;
        }

        if (category.Equals("siren"))
        {
            return sirenSound;
        }

        // This is reached by any name not listed above.
        return oofSound;
    }
}
