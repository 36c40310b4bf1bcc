/*
 * Trigger that kills any Enemy-tagged object entering it and rewards each watching spectator with
 * KillFamePoints times the fame multiplier of the PlayerBehaviour on its parent.
 */
using UnityEngine;

public class PlayerKillZone : MonoBehaviour {

    public float KillFamePoints = 5.0f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Enemy")
        {
            // Objects with BasicEnemyBehaviour go through Kill so their spawner is told; others
            // are destroyed at once.
            if (other.gameObject.GetComponent<BasicEnemyBehaviour>())
            {
                other.gameObject.GetComponent<BasicEnemyBehaviour>().Kill();
            }
            else
            {
                Destroy(other.gameObject);
            }

            PlayerBehaviour player = transform.parent.gameObject.GetComponent<PlayerBehaviour>();

            GameObject[] spectators = GameObject.FindGameObjectsWithTag("Spectator");
            foreach (GameObject spectator in spectators)
            {
                Spectator_Basic spec = spectator.GetComponent<Spectator_Basic>();
                if (spec && spec.GetIsWatching())
                {
                    // With 5 points and a big attack running, each watcher gains 15; outside an
                    // attack the multiplier is 0 and nothing is added.
                    spec.AddPoints(KillFamePoints * player.FameMultiplier());
                }
            }
        }
    }
}
