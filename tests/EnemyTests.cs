/*
 * Checks the robot and flying enemies of level 1 in a running round: the player is moved around an
 * enemy by Run commands, and the tests read the enemy's weapon flag, patrol behaviour, animator
 * and StopPatrollingEvent.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : Scene {
	// The player far away, then behind the enemy (out of the view box), then within shooting
	// distance, then beyond it (18) or beyond the reset distance (25), out of the view box.
	[Theory]
	[InlineData ("Levels1RoboEnemy1", 18)]
	[InlineData ("Levels1RoboEnemy1", 25)]
	[InlineData ("Levels1FlyEnemy", 18)]
	[InlineData ("Levels1FlyEnemy", 25)]
	public void EnemyShootsWithinRangeAndDropsTheTargetBeyond (string name, int away) {
		Round (2);
		GameObject enemy = O (name);
		Vector3 post = enemy.transform.position;
		weaponControllerAI weapon = enemy.GetComponent<weaponControllerAI> ();
		// Robots carry EnemyPetrolling and an Animator, flyers EnemyAICarPetrolling and no
		// Animator, as Program.Enemy builds them.
		Behaviour patrol = (Behaviour)enemy.GetComponent<EnemyPetrolling> () ?? enemy.GetComponent<EnemyAICarPetrolling> ();
		Animator anim = enemy.GetComponent<Animator> ();
		int caught = 0;
		if (anim != null) {
			enemy.GetComponent<FindTargetAndAttack> ().StopPatrollingEvent += () => caught++;
		} else {
			enemy.GetComponent<FindTargetAndAttackCar> ().StopPatrollingEvent += () => caught++;
		}
		Run ("wait 0.5");
		Assert.True (patrol.enabled);
		Assert.False (weapon.StartFire);
		Run ("move TrasformerPlayers1 " + post.x + " 0 " + (post.z - 3), "wait 0.1");
		Assert.False (weapon.StartFire || caught > 0);
		Run ("move TrasformerPlayers1 " + (post.x + 3) + " 0 " + (post.z + 4), "wait 0.1");
		// The player at (+3, 0, +4) from the enemy is 5 away; LookAt then gives rotation.y = 0.6 /
		// 1.897 ≈ 0.32, a turn toward +x.
		Assert.True (weapon.StartFire && caught > 0 && enemy.transform.rotation.y > 0);
		Assert.False (patrol.enabled);
		if (anim != null) {
			Assert.True (anim.GetBool ("Shoot"));
			Assert.False (anim.GetBool ("Walk"));
		}
		Run ("move TrasformerPlayers1 " + post.x + " 0 " + (post.z + away), "wait 2.1");
		Assert.False (weapon.StartFire);
		Assert.True (patrol.enabled);
	}

	[Fact]
	public void RobotEnemyStopsFiringWhenTheRoundEnds () {
		Round (2);
		weaponControllerAI weapon = O ("Levels1RoboEnemy1").GetComponent<weaponControllerAI> ();
		// (3, 0, 54) is 5 from Levels1RoboEnemy1 at (0, 0, 50), as in the theory above.
		Run ("move TrasformerPlayers1 3 0 54", "wait 0.1");
		Assert.True (weapon.StartFire);
		Run ("hit 500", "wait 2");
		Assert.False (weapon.StartFire);
	}
}
