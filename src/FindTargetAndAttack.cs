/*
 * Drives an enemy that checks a box in front of it each frame for colliders on the Player layer,
 * turns to face the first one found and stops patrolling while it holds a target. Update runs the
 * scan first. Each time a random countdown runs out, Update calls Attack, which either drops the
 * target or starts shooting based on distance, and then restarts the countdown. The held target is
 * the shared state: SearchTarget sets it, Attack clears it, and Update uses it to switch
 * EnemyPetrolling and the weapon's StartFire. Once MyGameManager.GameEnd is set, firing is
 * switched off and no further attack check runs.
 */
using UnityEngine;

public class FindTargetAndAttack : MonoBehaviour {

    private LayerMask layer;

    [Tooltip("target to attack")]
    [SerializeField]
    public Transform target;

    [Tooltip("the box dimention to detect player")]
    [SerializeField]
    Vector3 viewRange;

    [Tooltip("Delay to eattack the player B/W MIN and MAX value")]
    [SerializeField]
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
    [Tooltip("Punching and kick damage..")]
    [SerializeField]
    int punchDamage;

    [Tooltip("this is the distance to ignor player means player gone far enoung")]
    [SerializeField]
    float DistanceToResetTarget;
    [Tooltip("this is the distance to start fist fight")]
    [SerializeField]
    float DistanceForShooting;

    Animator anim;
    weaponControllerAI weapAI;

    public delegate void playerCatched();

    public event playerCatched StopPatrollingEvent;

    // Use this for initialization
    void Start ()
    {
        anim = GetComponent<Animator>();
        weapAI = GetComponent<weaponControllerAI>();

        // Turns the layer index into a single-bit mask, because OverlapBox takes a mask and not an
        // index; layer 8, for example, gives 256.
        layer = 1 << LayerMask.NameToLayer("Player");
	}
	
	// Update is called once per frame
	void Update ()
    {
        SearchTarget();

        // Checked every frame, so the weapon stops even while a target is still held.
        if(MyGameManager.GameEnd)
        {
            weapAI.StartFire = false;
        }

        // Attack runs only after the random delay expires, and not once the round has ended. A
        // target kept here is dropped by distance only at that check.
        if(waitCurrent<=0 && target != null && !MyGameManager.GameEnd)
        {
            Attack();
            ResetWait();
        }      
        // With no target, patrolling resumes and the shoot animation and weapon are switched off.
        // This also happens on the frame in which Attack cleared the target.
        if(target == null)
        {          
            anim.SetBool("Shoot", false);
            GetComponent<EnemyPetrolling>().enabled = true;
            weapAI.StartFire = false;
        }
        else
        {
            GetComponent<EnemyPetrolling>().enabled = false;
        }
        // The countdown ticks after the attack check, so a freshly restarted wait is already
        // reduced on the same frame.
        AttackDelay();
	}
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        // Drawn at full size while OverlapBox takes half extents, so both cover the same
        // world-aligned box.
        Gizmos.DrawCube(transform.position + Vector3.forward * viewRange.z * 0.5f, viewRange);
    }
    //searches and detect target to attack
    void SearchTarget()
    {
        // The box sits half its depth ahead along world forward with identity rotation, not along
        // the enemy's facing; a viewRange of (4,2,10) spans 0 to 10 units along world +Z.
        Collider[] targets = Physics.OverlapBox(transform.position + Vector3.forward * viewRange.z * 0.5f, viewRange * 0.5f, Quaternion.identity, layer);

        if (targets.Length > 0)
        {
            // Only the first collider returned is used. A new hit replaces any held target, and
            // the event fires on every frame the box finds one.
            target = targets[0].transform;
            transform.LookAt(target);
            if (StopPatrollingEvent != null)
                StopPatrollingEvent();
        }
    }
    //checks if target is closer enough to attack
    void Attack()
    {       
        // There are three distance bands. With a reset distance of 20 and a shooting distance of
        // 10, a target at 15 is dropped and a target at 8 is fired on.
        if(Vector3.Distance(this.transform.position, target.position) > DistanceToResetTarget)
        {
            target = null;
            weapAI.StartFire = false;
        }
        else if(Vector3.Distance(this.transform.position, target.position) <= DistanceForShooting)
        {
            this.transform.LookAt(target.transform);

            anim.SetBool("Shoot", true);
            anim.SetBool("Walk", false);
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
        // The guard stops waitCurrent from dropping further below zero once it has run out.
        if(waitCurrent>0)
            waitCurrent -= Time.deltaTime;
    }
    //reset wait timer
    void ResetWait()
    {
        // The float Random.Range includes both ends, so a waitMin of 1 and a waitMax of 3 give a
        // wait from 1 to 3 seconds.
        waitCurrent = Random.Range(waitMin, waitMax);
    }
    void CheckIfPlayerIsDead()
    {

    }
}
