/*
 * Holds one save as public fields only, with no methods; the Serializable mark lets .NET
 * serialization write the whole object.
 */
using System.Collections.Generic;

/// <summary>
/// The saved game: what GameManager writes to gameInfo.dat and reads back.
/// </summary>
[System.Serializable]
public class PlayerData
{
	public float lives;
	public int fishbones;
	/// <summary>
	/// The dictionaries have no initializer, so each one is null in a new PlayerData until
	/// something assigns it.
	/// </summary>
	public Dictionary<int, bool> fishboneState;
	public int fishbonesL1, fishbonesL2, fishbonesL3, fishbonesL4, fishbonesL5;
	public Dictionary<int, bool> checkpointStateL1, checkpointStateL2, checkpointStateL3, checkpointStateL4, checkpointStateL5;
	/// <summary>
	/// Each level's checkpoint is kept as two floats, x and y, one pair for each level from L1 to
	/// L5.
	/// </summary>
	public float currentCheckpointPosXL1, currentCheckpointPosYL1;
	public float currentCheckpointPosXL2, currentCheckpointPosYL2;
	public float currentCheckpointPosXL3, currentCheckpointPosYL3;
	public float currentCheckpointPosXL4, currentCheckpointPosYL4;
	public float currentCheckpointPosXL5, currentCheckpointPosYL5;
	public bool meetHenri, meetOskar, meetCooper, meetNora, meetNala, meetTonks, meetDaisy, meetSheldon, meetAbb, meetSnicker;
	public bool nora_score, oskar_ties, nala_cup, henri_book, cooper_book;
	public bool finalBoss1Defeated, finalBoss2Defeated, finalBoss3Defeated, finalBoss4Defeated, finalBoss5Defeated;
	public bool dobermanTutorial;
	public bool doveFlock1, doveFlock2, doveFlock3;
	public bool boxPicked, boxedInLevel;
}
