/*
 * An empty behaviour that Program adds to each flying enemy.
 */
using UnityEngine;

public class EnemyAICarPetrolling : MonoBehaviour {
}
