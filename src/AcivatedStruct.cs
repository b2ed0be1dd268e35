/// <summary>
/// Four counters: the green and red totals, each with its activated count.
/// </summary>
[System.Serializable]
public struct AcivatedStruct
{
	public int greenCount;
	public int greenActivatedCount;
	public int redCount;
	public int redActivatedCount;
}
