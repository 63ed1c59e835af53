/*
 * Interactive object whose consumption records its pattern ID as the current pattern in the
 * session stats. Its type is fixed as debug pattern info, writes to the type are discarded, and
 * activation and deactivation do nothing.
 */
using UnityEngine;

public class PetternInfo : BaseInteractiveObject
{
	public string patternID;

	public override InteractiveObjectType Type
	{
		get { return InteractiveObjectType.DebugPatternInfo; }
		protected set { }
	}

	public override int ConsumptionScore { get; protected set; }

	public override void Consume(PlayerSesionStats playerSesionStats)
	{
		playerSesionStats.SetCurrentPatternName(patternID);
	}

	public override void Activate()
	{
	}

	public override void Deactivate()
	{
	}
}
