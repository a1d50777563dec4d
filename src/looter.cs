/*
 * Drives a wandering NPC that walks toward a random list of waypoints, the last of which is the
 * world origin, and stops to hit a destructible it collides with until that object reports
 * destroyed. Collisions record the target, and Update turns that into attack mode, pinning the
 * looter in place and damaging on a cooldown. A looping DOTween sequence tilts and bobs the
 * spawned model, and its speed follows the current movement. Grunt sounds go through the
 * gamecontroller so all looters share one rate limit.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(CharacterController))]
public class looter : MonoBehaviour
{
	public float movementSpeed = 20f;
	public float damage = 1f;
	public float damageCooldown = 1.5f;

	public List<GameObject> looterModels;

	private Transform modelTransform;
	private Vector3 attackPosition = Vector3.zero;
	private CharacterController movement;
	private soundbank sounds;
	private AudioSource audioSource;
	private Sequence walkSequence;
	private Transform lastTarget;
	private destructible lastTargetDestructible;
	private bool attackingTarget;
	private float lastAttack;
	private LayerMask destructibleLayer;
	/// <summary>
	/// The first grunt attempt waits until 2 s of game time.
	/// </summary>
	private float nextGrunt = 2f;
	private gamecontroller controller;

	// Navigation

	private Vector3[] targets;
	private int currentTarget;
	private float changeTargetInterval;
	private float lastTargetChange;

	// Use this for initialization
	void Start ()
    {
        changeTargetInterval = UnityEngine.Random.Range(10f, 20f);

		// The integer overload excludes the max, so each looter gets 5 to 9 waypoints.
		targets = new Vector3[UnityEngine.Random.Range(5, 10)];
		for (int i = 0; i < targets.Length; i++)
		{
			// The final waypoint is the origin, so every looter ends up heading to the centre; the
			// others are at height 3 within ±300 on X and Z.
			if (i == targets.Length - 1)
			{
				targets[i] = Vector3.zero;
			}
			else
			{
				targets[i] = new Vector3(UnityEngine.Random.Range(-300f, 300f), 3f, UnityEngine.Random.Range(-300f, 300f));
			}
		}
		
		controller = GameObject.Find("gamecontroller").GetComponent<gamecontroller>();
		// This holds a layer index, not a bitmask, which is why the collision check compares it
		// with gameObject.layer.
		destructibleLayer = LayerMask.NameToLayer("Destructible");
		lastTarget = null;
		sounds = GameObject.Find("soundbank").GetComponent<soundbank>();
		audioSource = gameObject.GetComponent<AudioSource>();
		movement = gameObject.GetComponent<CharacterController>();
		
		if (looterModels.Count > 0)
		{
			GameObject model = GameObject.Instantiate(looterModels[UnityEngine.Random.Range(0, looterModels.Count)], transform.position, Quaternion.identity, gameObject.transform);
			modelTransform = model.GetComponent<Transform>();
		}
		
		walkSequence = DOTween.Sequence();
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 15f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, -15f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f));
		
		// Each 0.5 s bob is inserted at the start of a 1 s tilt step, so the model rises during
		// the first tilt, drops during the second, and so on, across the 4 s cycle.
		walkSequence.Insert(0, modelTransform.DOLocalMoveY(1f, 0.5f));
		walkSequence.Insert(1f, modelTransform.DOLocalMoveY(0f, 0.5f));
		walkSequence.Insert(2f, modelTransform.DOLocalMoveY(1f, 0.5f));
		walkSequence.Insert(3f, modelTransform.DOLocalMoveY(0f, 0.5f));
		
		walkSequence.SetLoops(-1);
		// At 0.3 the 4 s cycle takes about 13.3 s; MoveLooter overwrites this every frame.
		walkSequence.timeScale = 0.3f;
		walkSequence.Play();
	}

    // Update is called once per frame
    void Update()
    {
		// A collision has supplied a target, so freeze the current position to hold the looter
		// there while it attacks.
		if (!attackingTarget && lastTarget != null)
		{
			attackingTarget = true;
			attackPosition = transform.position;
		}
		
		Vector3 move = Vector3.zero;
		
		if (!attackingTarget)
		{
			// The index stops at the last waypoint, so once there the looter keeps steering toward
			// the origin.
			if (currentTarget < targets.Length - 1 && Time.time > lastTargetChange + changeTargetInterval)
			{
				currentTarget++;
				lastTargetChange = Time.time;
			}
			
			move = targets[currentTarget] - transform.position;
		}
        else if (Time.time > lastAttack + damageCooldown)
        {
            audioSource.clip = sounds.GetSound("hit");
            audioSource.Play();

            lastTargetDestructible.Damage(damage);
            lastAttack = Time.time;
            if (lastTargetDestructible.destroyed)
            {
                attackingTarget = false;
            }
        }

        // Normalising a zero vector leaves it zero, which MoveLooter treats as standing still.
        move.Normalize();
        
        MoveLooter(move);
		
		if (Time.time > nextGrunt)
		{
			if (controller.PlayGrunt())
			{
				audioSource.clip = sounds.GetSound("grunt");
				audioSource.Play();
			}
			// The next attempt is rescheduled 1 to 5 s later, whether or not the shared throttle
			// let the grunt play.
			nextGrunt = Time.time + UnityEngine.Random.Range(1f, 5f);
		}
    }

    private void MoveLooter(Vector3 move)
    {
        if (attackingTarget)
        {
            // Snapping back every frame cancels any drift the CharacterController picked up.
            transform.position = attackPosition;
        }

        if (!move.Equals(Vector3.zero))
        {
            // SimpleMove takes a velocity per second and applies gravity itself, so movementSpeed
            // is in units per second.
            movement.SimpleMove(move*movementSpeed);
            transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, move, 0.5f));
        }

        if (move.magnitude == 0f)
        {
            walkSequence.Restart(true);
        }

        // A unit move gives 0.3 and a zero move freezes the bob.
        walkSequence.timeScale = move.magnitude * 0.3f;
    }

    private void OnCollisionEnter(Collision collision)
    {
        foreach (var contact in collision.contacts)
        {
            if (contact.otherCollider.gameObject.layer == destructibleLayer.value)
            {
                lastTarget = contact.otherCollider.gameObject.transform;
                // This searches the hit object and its ancestors, so the destructible can sit
                // above the collider.
                lastTargetDestructible = lastTarget.gameObject.GetComponentInParent<destructible>();
            }
        }
    }

    private void OnCollisionExit(Collision collision)
    {
        // Any exit clears the target, even from an unrelated collider, but attack mode itself is
        // left as it is.
        lastTarget = null;
    }
}
