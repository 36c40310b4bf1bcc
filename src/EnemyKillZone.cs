using UnityEngine;

public class EnemyKillZone : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Destroys any object that enters the trigger, whatever its tag. An enemy is killed first, so
    /// its spawner frees the slot.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        BasicEnemyBehaviour enemy = other.gameObject.GetComponent<BasicEnemyBehaviour>();
        if (enemy) enemy.Kill();
        Destroy(other.gameObject);
    }
}
