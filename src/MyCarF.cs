using System;
using UnityEngine;

/// <summary>
/// The player's car in the free race: MyCar against AI_CarF, with the free race's own statics and no
/// change of stage. MyCar.coveredDistance, which AI_CarF reads, is this car's.
/// </summary>
[Serializable]
public class MyCarF : MyCar
{
	[NonSerialized]
	public static new bool Go;
	[NonSerialized]
	public static new float myFinishTime;

	protected override bool go { get { return Go; } set { Go = value; } }
	protected override float finishTime { get { return myFinishTime; } set { myFinishTime = value; } }
	protected override float opponentTime { get { return AI_CarF.opponentFinishTime; } set { AI_CarF.opponentFinishTime = value; } }
	protected override float opponentDistance { get { return AI_CarF.coveredDistance; } }
	protected override bool raceOver { get { return AI_CarF.gameFinished; } }

	/// <summary>
	/// AI_CarF counts from the start itself, without MyCar's whole second and one-second offset, so
	/// the player does too.
	/// </summary>
	protected override float RaceTime (){
		return Time.time - time;
	}

	protected override void Advance (){
	}
}
