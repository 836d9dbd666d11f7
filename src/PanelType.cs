/// <summary>
/// Identifies UI panels by name; values run in declaration order from 0 for MaininterfacePanel to
/// 19 for QuitGamePanel.
/// </summary>
public enum PanelType
{
	MaininterfacePanel,
	CharacterDetailPanel,
	BuildingDetailPanel,
	TreasurePanel,
	GameUIPanel,
	BottomPartsPanel,
	SettingPanel,
	DailyTaskPanel,
	PausePanel,
	ResurreecPanel,
	GameEndingScorePanel,
	NewPlayerGiftPanel,
	LimitTimeGiftPanel,
	UpgradeGiftPanel,
	PropNotEnoughPanel,
	ShopPanel,
	TreasureWinningPanel,
	ShopSecondSurePanel,
	PropertyDisplayPanel,
	QuitGamePanel,
}
