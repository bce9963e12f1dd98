/*
 * Runs the same detect-and-attack loop as FindTargetAndAttack, but with no animator, and it
 * switches EnemyAICarPetrolling instead. Each frame it checks a world-aligned box ahead for
 * Player-layer colliders and faces the first one it finds. Each time a random countdown runs out,
 * it uses distance to decide whether to drop the target or set the weapon's StartFire. No game-end
 * flag is checked here, so attacks carry on whatever the round state is.
 */
using UnityEngine;

public class FindTargetAndAttackCar : MonoBehaviour {

    private LayerMask layer;

    [Tooltip("target to attack")]
    [SerializeField]
    public Transform target;

    [SerializeField]
    [Tooltip("the box dimention to detect player")]
    Vector3 viewRange;

    [SerializeField]
    [Tooltip("Delay to eattack the player B/W MIN and MAX value")]
    float waitMin;
    [SerializeField]
    [Tooltip("Delay to eattack the player B/W MIN and MAX value")]
    float waitMax;
    [SerializeField]
    [Tooltip("Delay to eattack the player B/W MIN and MAX value")]
    float waitCurrent;
    [SerializeField]
    [Tooltip("the amout of damage by shooting")]
    int shootingdamage;
    [SerializeField]
    [Tooltip("Punching and kick damage..")]
    int punchDamage;

    [SerializeField]
    [Tooltip("this is the distance to ignor player means player gone far enoung")]
    float DistanceToResetTarget;
    [Tooltip("this is the distance to start fist fight")]
    [SerializeField]
    float DistanceForShooting;

    weaponControllerAI weapAI;

    public delegate void playerCatched();

    public event playerCatched StopPatrollingEvent;

    // Use this for initialization
    void Start ()
    {
        weapAI = GetComponent<weaponControllerAI>();

        // Turns the Player layer index into a one-bit mask for OverlapBox.
        layer = 1 << LayerMask.NameToLayer("Player");
	}
	
	// Update is called once per frame
	void Update ()
    {
        SearchTarget();
        // Without a GameEnd check, only the countdown and the presence of a target control when
        // Attack runs.
        if(waitCurrent<=0 && target != null)
        {
            Attack();
            ResetWait();
        }      
        // Patrolling is switched back on and firing off on every frame without a target.
        if(target == null)
        {          
            GetComponent<EnemyAICarPetrolling>().enabled = true;
            weapAI.StartFire = false;
        }
        else
        {
            GetComponent<EnemyAICarPetrolling>().enabled = false;
        }
        AttackDelay();
	}
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(transform.position + Vector3.forward * viewRange.z * 0.5f, viewRange);
    }
    //searches and detect target to attack
    void SearchTarget()
    {
        // Uses half extents of viewRange centred half its depth along world forward, the same box
        // drawn by the gizmo.
        Collider[] targets = Physics.OverlapBox(transform.position + Vector3.forward * viewRange.z * 0.5f, viewRange * 0.5f, Quaternion.identity, layer);

        if (targets.Length > 0)
        {
            target = targets[0].transform;
            transform.LookAt(target);
            if (StopPatrollingEvent != null)
                StopPatrollingEvent();
        }
    }
    //checks if target is closer enough to attack
    void Attack()
    {       
        // A target beyond the reset distance is dropped, and one within the shooting distance is
        // fired on. A target between the two distances is also dropped, which turns the weapon
        // off.
        if(Vector3.Distance(this.transform.position, target.position) > DistanceToResetTarget)
        {
            target = null;
            weapAI.StartFire = false;
        }
        else if(Vector3.Distance(this.transform.position, target.position) <= DistanceForShooting)
        {
            this.transform.LookAt(target.transform);

            weapAI.StartFire = true;

            Debug.Log("Shooting.....");

        }
        else
        {
            target = null;
            weapAI.StartFire = false;
        }
    }
    //normal delay of wait
    void AttackDelay()
    {
        // The countdown only decreases while it is positive, so an expired wait stays at or below
        // zero until ResetWait runs.
        if(waitCurrent>0)
            waitCurrent -= Time.deltaTime;
    }
    //reset wait timer
    void ResetWait()
    {
        // Sets the next wait to a random value between waitMin and waitMax, both ends included.
        waitCurrent = Random.Range(waitMin, waitMax);
    }
    void CheckIfPlayerIsDead()
    {

    }
}
