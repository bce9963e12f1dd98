/*
 * An empty behaviour that Program adds to each robot enemy.
 */
using UnityEngine;

public class EnemyPetrolling : MonoBehaviour {
}
