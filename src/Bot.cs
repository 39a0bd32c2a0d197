/*
 * AI creature that registers with BotManager when one exists, gets a colored map mark according to
 * its role, and each frame feeds the path-finding direction into its MoveAbility. The world-space
 * direction from PathFindAbility is turned into local space and packed as (x, z) into the x and y
 * of the move vector. On destroy it removes itself from the manager's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bot : Animal
{
	MoveAbility moveAbility;
	PathFindAbility pathFindAbility;
	public bool mustLookOnTarget;

	Health health;

	void Start()
	{
		moveAbility = GetAbility<MoveAbility>();
		pathFindAbility = GetAbility<PathFindAbility>();
		if (BotManager.Instance != null)
        {
            BotManager.Instance.bots.Add(this);
        }
		CreateMark();
		health = GetAbility<Health>();
	}	

	void CreateMark()
	{
		// Allies get a green mark if they also have ChildAbility and a yellow one otherwise, and
		// bosses get red; no mark is created here for other bots.
		if (GetAbility<AllyAbility>())
		{
			GameObject mapMark = GamePrefabs.Instance.mapMark;
			this.mapMark = Instantiate(mapMark, transform.position, mapMark.transform.rotation);
			this.mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;

			Renderer r = this.mapMark.GetComponentInChildren<Renderer>();
			Material m = r.material;

			if (GetAbility<ChildAbility>())
			{
				m.color = Color.green;
			}
			else
			{
				m.color = Color.yellow;
			}
		}
		else if (GetAbility<BossAbility>())
		{
			GameObject mapMark = GamePrefabs.Instance.mapMark;
			this.mapMark = Instantiate(mapMark, transform.position, mapMark.transform.rotation);
			this.mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;

			Renderer r = this.mapMark.GetComponentInChildren<Renderer>();
			Material m = r.material;

			m.color = Color.red;
		}
	}

	protected override void Update()
	{			
		base.Update();
		if (pathFindAbility != null)
		{
			Vector3 rotatedDirection = transform.InverseTransformDirection(pathFindAbility.moveDirection);
			moveAbility.moveDirection = new Vector3(rotatedDirection.x, rotatedDirection.z);

			// Facing the target happens only after it is reached and while health is above zero.
			if (mustLookOnTarget && pathFindAbility.TargetReached && health.Value > 0)
			{							
				transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
			}
		}
	}

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (BotManager.Instance != null)
        {
            if (BotManager.Instance.bots != null)
            {
                BotManager.Instance.bots.Remove(this);
            }
        }
    }
}
