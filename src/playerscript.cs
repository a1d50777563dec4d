/*
 * Controls one player character: it reads the axis and fire inputs suffixed with playerId, moves
 * the CharacterController in a frame rotated 45°, and swings the held weapon to damage what lies
 * in front. Start spawns the model, parents the crowbar weapon under it, and builds the same
 * looping tilt-and-bob walk sequence as the looters, with its speed tied to input magnitude. Other
 * code adds points through AddPoints, and gamecontroller shows them.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;

[RequireComponent(typeof(CharacterController))]
public class playerscript : MonoBehaviour
{
	/// <summary>
	/// This selects the input names, so player 2 reads "Horizontal2", "Vertical2" and "Fire2".
	/// </summary>
	public int playerId = 1;
	public int points = 0;
	
	public float movementSpeed = 12f;
	public int multiplier = 1;

	public GameObject modelPrefab;
	public GameObject crowbarPrefab;
	public GameObject hitParticlePrefab;

	private GameObject currentWeaponObject;
	private weaponscript currentWeapon;
	private GameObject currentHitParticle;
	private Transform modelTransform;
	private CharacterController movement;
	private soundbank sounds;
	private AudioSource audioSource;
	private LayerMask mask;
	private Sequence walkSequence;

	// Use this for initialization
	void Start ()
	{
		// The bitmask combines both layers and filters the attack raycast.
		mask = LayerMask.GetMask("Destructible", "Enemies");
		sounds = GameObject.Find("soundbank").GetComponent<soundbank>();
		audioSource = gameObject.GetComponent<AudioSource>();
		movement = gameObject.GetComponent<CharacterController>();
		
		if (modelPrefab)
		{
			GameObject model = GameObject.Instantiate(modelPrefab, transform.position, Quaternion.identity, gameObject.transform);
			modelTransform = model.GetComponent<Transform>();
		}
		
		// This must come after the model is spawned, because the weapon is parented to
		// modelTransform.
		ChangeWeapon(crowbarPrefab);
		
		walkSequence = DOTween.Sequence();
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 15f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, -15f), 1f));
		walkSequence.Append(modelTransform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1f));
		
		walkSequence.Insert(0, modelTransform.DOLocalMoveY(1f, 0.5f));
		walkSequence.Insert(1f, modelTransform.DOLocalMoveY(0f, 0.5f));
		walkSequence.Insert(2f, modelTransform.DOLocalMoveY(1f, 0.5f));
		walkSequence.Insert(3f, modelTransform.DOLocalMoveY(0f, 0.5f));
		
		walkSequence.SetLoops(-1);
		walkSequence.timeScale = 0.3f;
		walkSequence.Play();
    }
	
	// Update is called once per frame
	void Update ()
	{
		MovePlayer(new Vector3(CrossPlatformInputManager.GetAxis("Horizontal" + playerId), 0, 
				CrossPlatformInputManager.GetAxis("Vertical" + playerId)));
		
		if(CrossPlatformInputManager.GetButtonDown("Fire" + playerId))
        {
			Attack();
        }
	}

	private void MovePlayer(Vector3 move)
	{
		// iso
		move = Quaternion.Euler(0, 45, 0) * move;
		
		// This is called even with no input so that gravity still acts.
		movement.SimpleMove(move*movementSpeed);

		if (!move.Equals(Vector3.zero))
		{
			transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, move, 0.5f));
		}
		
		if (move.magnitude == 0f)
		{
			walkSequence.Restart(true);
		}

		// Keyboard diagonals give (1,1), magnitude about 1.41, so both speed and animation rise by
		// that factor; half stick tilt gives 0.15.
		walkSequence.timeScale = move.magnitude * 0.3f;
	}

	private void ChangeWeapon(GameObject prefab)
	{
		// Unity's boolean check also treats an already destroyed object as false.
		if (currentWeaponObject)
		{
			GameObject.Destroy(currentWeaponObject);
		}
		
		if (prefab)
		{
			// The spawn point is 1.5 units right and 4 up in world space, and parenting to the
			// model keeps the weapon attached afterwards.
			currentWeaponObject = GameObject.Instantiate(	prefab,
															transform.position + transform.right * 1.5f + transform.up * 4f,
															Quaternion.identity,
															modelTransform);
			          
			// The prefab must carry a weaponscript, because Attack calls it without checking.
			currentWeapon = currentWeaponObject.GetComponent<weaponscript>();
		}
	}

	private void Attack()
	{
		// This returns false while a swing is under way, so pressing the button mid-swing does
		// nothing.
		if (currentWeapon.Attack())
		{					
		   // The ray starts 5 units above the player and reaches 6 units forward, hitting only the
		   // Destructible and Enemies layers.
		   if (Physics.Raycast(transform.position + transform.up*5, transform.forward, out RaycastHit hit, 6f, mask.value))
		   {
				if (hitParticlePrefab)
				{
					currentHitParticle = GameObject.Instantiate(hitParticlePrefab, hit.point, Quaternion.identity);
					currentHitParticle.transform.LookAt(transform);
					
					// The particle object removes itself after one second.
					GameObject.Destroy(currentHitParticle, 1f);
				}
				
				audioSource.clip = sounds.GetSound("hit");
				audioSource.Play();

				// This expects the hit collider to be a direct child of the object that holds the
				// destructible; a collider with no parent, such as a looter's, damages nothing.
				destructible destructible = hit.transform.parent?.gameObject.GetComponent<destructible>();
			   if (destructible != null)
			   {
				   destructible.Damage(currentWeapon.damage);
			   }
			}
		}
	}

	public void AddPoints(int value)
	{
		points += value;
		
		audioSource.clip = sounds.GetSound("coin");
		audioSource.Play();
	}
}
