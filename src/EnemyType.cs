/// <summary>
/// Enemy ranks; Nomal has value 0, so it is the default.
/// </summary>
public enum EnemyType
{
    	Nomal,
		Elite,
		Boss,
}
