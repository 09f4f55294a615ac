// The project's own data type for a level objective; LevelFailedData and LevelRescueData only keep
// lists of it, and nothing reads a member of it.
public class objectiveStatus {
}
