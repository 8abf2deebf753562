/// <summary>
/// The fly's mode: flying, or landed and walking.
/// </summary>
public enum PlayerType {
	Bird,
	Ground
}
