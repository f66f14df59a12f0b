/*
 * Destroys any ship or projectile that collides with the asteroid. Collisions are ignored while a
 * prewarp is running.
 */
using UnityEngine;

public class Asteroid : MonoBehaviour {
    void OnCollisionEnter2D(Collision2D col) {
        if(!States.prewarpInWork) {
            if (col.gameObject.CompareTag(TagsStorage.ENEMY_TAG)) {
                // Enemy ships are destroyed with true passed, and friendly ships with no argument.
                // Each tag assumes the object carries the matching component.
                col.gameObject.GetComponent<EnemySpaceship>().Destroyed(true);
            }

            if (col.gameObject.CompareTag(TagsStorage.FRIENDLY_TAG)) {
                col.gameObject.GetComponent<FriendlySpaceship>().Destroyed();
            }

            // The rocket, thorpede and both zond tags all rely on MissleBehaviour and end with
            // Boom.
            if (col.gameObject.CompareTag(TagsStorage.ROCKET_TAG) || col.gameObject.CompareTag(TagsStorage.THORPEDE_TAG) || col.gameObject.CompareTag(TagsStorage.ZOND_ENEMY_TAG) || col.gameObject.CompareTag(TagsStorage.ZOND_FRIENDLY_TAG)) {
                col.gameObject.GetComponent<MissleBehaviour>().Boom();
            }
        }
    }
}
