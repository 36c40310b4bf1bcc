using UnityEngine;

public class EnemyKillZone : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Destroys any object that enters the trigger, whatever its tag.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
