/// <summary>
/// One achievement; the list GameDataManager returns is empty.
/// </summary>
public class Achievements_Class {
}
