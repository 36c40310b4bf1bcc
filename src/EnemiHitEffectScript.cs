using UnityEngine;

/// <summary>
/// Counts down about 0.2 s of scaled time and then destroys itself. At timeScale 0 it never
/// expires.
/// </summary>
public class EnemiHitEffectScript : MonoBehaviour {

    float lifeSpan = 0.2f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        lifeSpan -= Time.deltaTime;

        if (lifeSpan < 0)
            Destroy(gameObject);
    }
}
