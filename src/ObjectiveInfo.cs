/*
 * Serializable pair of objective kind and target that becomes a live objective. GetObjective
 * creates the class matching the kind and calls Init with the same kind and value, so the kind the
 * objective reports matches its class. A kind with no case yields null, and Init is skipped.
 */
using System;

[Serializable]
public class ObjectiveInfo
{
    public ObjectiveType type;
    public int value;

    public IObjective GetObjective()
    {
        IObjective objective = null;

        switch (type)
        {
            case ObjectiveType.score:
                objective = new ScoreObjective();
                break;
            case ObjectiveType.combo:
                objective = new ComboObjective();
                break;
            case ObjectiveType.jumps:
                objective = new JumpsObjective();
                break;
            case ObjectiveType.longJumps:
                objective = new LongJumpsObjective();
                break;
			case ObjectiveType.bounces:
				objective = new BouncesObjective();
				break;
			case ObjectiveType.bounceBonuses:
				objective = new BounceBonusObjective();
				break;
			case ObjectiveType.planeCrashes:
				objective = new PlaneCrashObjective();
				break;
			case ObjectiveType.time:
				objective = new TimeObjective();
				break;
        }

		if (objective != null)
		{
			objective.Init(type, value);
			return objective;
		}
		else
			return null;
    }
}
