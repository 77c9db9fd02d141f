/// <summary>
/// Scenario step kinds numbered 0 to 16, from loading a scene to showing or hiding the UI.
/// </summary>
public enum ScenarioShapeType
{
	kLoadScene,
	kMonsterEvent,
	kAutoPlay,
	kTitleTextPlay,
	kSubTitleTextPlay,
	kCameraAnimation,
	kCharacterCreate,
	kDialogue,
	kButton,
	kTouchObject,
	kScenePlay,
	kSceneOff,
	kPlayBGM,
	kShowPlayCharacter,
	kHidePlayCharacter,
	kShowUI,
	kHideUI
}
