/// <summary>
/// Game states a tutorial step belongs to (SLGTutorialStep.currBefor).
/// </summary>
public enum TutorialType
{
	IsInMainCity = 0,
	InMission = 1,
	InMainMission = 2,
	InPlot = 3,
	InSelectStory = 4,
	InCartoon = 5,
	InChouKaPanel = 6,
}
