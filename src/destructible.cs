using UnityEngine;

/// <summary>
/// A building that loses health to Damage. At none left it is destroyed and its colliders go off, so
/// contacts with it end; Reset makes it whole again.
/// </summary>
public class destructible : MonoBehaviour
{
	public float health = 10f;
	public bool destroyed;

	private float fullHealth;

	// Use this for initialization
	void Start ()
	{
		fullHealth = health;
	}

	public void Damage(float damage)
	{
		health -= damage;
		if (health <= 0f)
		{
			SetDestroyed(true);
		}
	}

	public void Reset()
	{
		health = fullHealth;
		SetDestroyed(false);
	}

	private void SetDestroyed(bool value)
	{
		destroyed = value;
		foreach (Collider collider in gameObject.GetComponentsInChildren<Collider>())
		{
			collider.enabled = !value;
		}
	}
}
