/// <summary>
/// The half of its swing on which a metronome platform swings short and ticks.
/// </summary>
public enum MetronomeTypes
{
	LEFT,
	RIGHT
}
